/// <summary>
/// The notes the app knows.
/// </summary>
public class Banknotes
{
    public enum BanknoteTypes
    {
        Rub200,
        Rub2000
    }
}
