/*
 * Switches the image targets for the chosen banknote and returns the components attached to them.
 * InitTargetEnabledState must run first, because it stores BnkName and every getter and
 * ActivateCurrentPositionChecker branch on that value. Any name other than "2000" or "200"
 * disables all four targets and makes the getters return null. Position checkers are taken only
 * from the front target of the note, and activation leaves at most one of them enabled.
 */
using System.Linq;
using Assets.Scenes.SignCheck.Scripts;
using Assets.Scenes.SignCheck.Scripts.Vuforia;
using UnityEngine;

public class BanknotePositionChecker : MonoBehaviour {

    public GameObject Target2000;
    public GameObject Target200;
    
    public GameObject Target2000Back;
    public GameObject Target200Back;

    public Material BorderMaterial;
    
    public string BnkName;

    /// <summary>
    /// Enables the front and back targets of the named note and disables the other note's pair.
    /// </summary>
    public void InitTargetEnabledState(string bnkName)
    {
        BnkName = bnkName;
        if (bnkName == "2000")
        {
            Target2000.gameObject.SetActive(true);
            Target2000Back.gameObject.SetActive(true);
            
            Target200.gameObject.SetActive(false);
            Target200Back.gameObject.SetActive(false);
        }
        else if (bnkName == "200")
        {
            Target2000.gameObject.SetActive(false);
            Target2000Back.gameObject.SetActive(false);
            
            Target200.gameObject.SetActive(true);
            Target200Back.gameObject.SetActive(true);
        }
        else
        {
            Target2000.gameObject.SetActive(false);
            Target2000Back.gameObject.SetActive(false);
            
            Target200.gameObject.SetActive(false);
            Target200Back.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Position 1 is the checker named "Front" on the 2000 target or "Normal" on the 200 target.
    /// FirstOrDefault yields null when no checker has that name.
    /// </summary>
    public ImageTargetPositionChecker GetPosition1Checker()
    {
        if (BnkName == "2000")
        {
            var checkers = Target2000.GetComponents<ImageTargetPositionChecker>();
            var checker = checkers.ToList().FirstOrDefault(item => item.Name == "Front");
            return checker;
        }
        
        if (BnkName == "200")
        {
            var checkers = Target200.GetComponents<ImageTargetPositionChecker>();
            var checker = checkers.ToList().FirstOrDefault(item => item.Name == "Normal");
            return checker;
        }

        return null;
    }
    
    /// <summary>
    /// Position 2 is the checker named "Angle" or "Reverce", found the same way. It is null when no
    /// checker has that name.
    /// </summary>
    public ImageTargetPositionChecker GetPosition2Checker()
    {
        if (BnkName == "2000")
        {
            var checkers = Target2000.GetComponents<ImageTargetPositionChecker>();
            var checker = checkers.ToList().FirstOrDefault(item => item.Name == "Angle");
            return checker;
        }
        
        if (BnkName == "200")
        {
            var checkers = Target200.GetComponents<ImageTargetPositionChecker>();
            var checker = checkers.ToList().FirstOrDefault(item => item.Name == "Reverce");
            return checker;
        }
			
        return null;
    }

    /// <summary>
    /// Returns the OnFindTarget component from the front target of the current note.
    /// </summary>
    public OnFindTarget GetOnFindBanknoteInformer()
    {
        if (BnkName == "2000")
        {
            return Target2000.GetComponent<OnFindTarget>();
        }
        if (BnkName == "200")
        {
            return Target200.GetComponent<OnFindTarget>();
        }
        return null;
    }
    
    /// <summary>
    /// Same lookup as the method above, but on the back target.
    /// </summary>
    public OnFindTarget GetOnFindBackBanknoteInformer()
    {
        if (BnkName == "2000")
        {
            return Target2000Back.GetComponent<OnFindTarget>();
        }
        if (BnkName == "200")
        {
            return Target200Back.GetComponent<OnFindTarget>();
        }
        return null;
    }
    
    /// <summary>
    /// Enables only the checker that is the same instance as bnkPos.ImageTargetPositionChecker and
    /// disables the rest. A null bnkPos becomes an empty position whose checker is null, so every
    /// checker on the target is disabled. The shared border material is reset to white on each
    /// call.
    /// </summary>
    internal void ActivateCurrentPositionChecker(BanknotePosition bnkPos)
    {
        var bankNotePosition = bnkPos ?? new BanknotePosition();
        BorderMaterial.color = Color.white;

        if (BnkName == "2000")
        {
            var foundCheckers = Target2000.GetComponents<ImageTargetPositionChecker>();
            foreach (var checker in foundCheckers)
                checker.enabled = checker == bankNotePosition.ImageTargetPositionChecker;
        }

        if (BnkName == "200")
        {
            var foundCheckers = Target200.GetComponents<ImageTargetPositionChecker>();
            foreach (var checker in foundCheckers)
                checker.enabled = checker == bankNotePosition.ImageTargetPositionChecker;
        }
    }
}
