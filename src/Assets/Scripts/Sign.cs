namespace Assets.Scripts
{
    /// <summary>
    /// A security feature on one side of a note: X and Y are its place on the note as fractions.
    /// </summary>
    public class Sign
    {
        public long Id;
        public long Type;
        public SignType SignType;
        public float X;
        public float Y;
    }
}
