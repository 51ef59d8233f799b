/*
 * Keeps level modules in 31 public lists, one per five-digit exit code, and hands out random ones.
 * ConvertAccessToInt turns exit positions into that code, with one decimal digit for each x from
 * -2 to 2. FetchNormalModule draws from the list for a code while avoiding the name it returned
 * last, which is held in previousModule and shared by every code. SortModuleIntoList files one
 * module under its own code and a set of other codes listed case by case, so one module can answer
 * several requests. FetchRewardModule draws from a separate reward list, and ClearLists empties
 * the 31 lists, that reward list and the counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Module scriptable object that carries all custom modules overall to display, sorted by number of exits per individual
/// module.
/// </summary>
public class CustomModulesAssets : ScriptableObject
{
    /// <summary>
    /// Within this class only ClearLists writes these three counters, and it sets them back to 0.
    /// </summary>
    public int totalModulesFound;
    public int totalNormal, totalReward; //used for tracking for balancing purpose
    /// <summary>
    /// FetchRewardModule draws from this list, which is kept apart from the exit-code lists; draws
    /// from it get no repeat check, and ClearLists empties it along with the others.
    /// </summary>
    public List<CustomModulePacked> rewardModules = new List<CustomModulePacked>();
    public GameObject tutorialChunk;

    public GameObject speedUpModule;

    /// <summary>
    /// Holds the name of the module FetchNormalModule last returned. It is one field for all exit
    /// codes, and SortModuleIntoList files a module under several codes, so a name just returned
    /// for OOOOI is also avoided on the next IIIII request. The check compares moduleName only, so
    /// two different modules with the same name count as a repeat.
    /// </summary>
    private string previousModule = string.Empty;
    public List<CustomModulePacked> OOOOI = new List<CustomModulePacked>();
    public List<CustomModulePacked> OOOII = new List<CustomModulePacked>();
    public List<CustomModulePacked> OOOIO = new List<CustomModulePacked>();
    public List<CustomModulePacked> OOIII = new List<CustomModulePacked>();
    public List<CustomModulePacked> OOIIO = new List<CustomModulePacked>();
    public List<CustomModulePacked> OOIOO = new List<CustomModulePacked>();
    public List<CustomModulePacked> OOIOI = new List<CustomModulePacked>();
    public List<CustomModulePacked> OIIII = new List<CustomModulePacked>();
    public List<CustomModulePacked> OIIIO = new List<CustomModulePacked>();
    public List<CustomModulePacked> OIIOO = new List<CustomModulePacked>();
    public List<CustomModulePacked> OIIOI = new List<CustomModulePacked>();
    public List<CustomModulePacked> OIOII = new List<CustomModulePacked>();
    public List<CustomModulePacked> OIOIO = new List<CustomModulePacked>();
    public List<CustomModulePacked> OIOOI = new List<CustomModulePacked>();
    public List<CustomModulePacked> OIOOO = new List<CustomModulePacked>();
    public List<CustomModulePacked> IOOOI = new List<CustomModulePacked>();
    public List<CustomModulePacked> IOOII = new List<CustomModulePacked>();
    public List<CustomModulePacked> IOOIO = new List<CustomModulePacked>();
    public List<CustomModulePacked> IOIII = new List<CustomModulePacked>();
    public List<CustomModulePacked> IOIIO = new List<CustomModulePacked>();
    public List<CustomModulePacked> IOIOO = new List<CustomModulePacked>();
    public List<CustomModulePacked> IOIOI = new List<CustomModulePacked>();
    public List<CustomModulePacked> IIIII = new List<CustomModulePacked>();
    public List<CustomModulePacked> IIIIO = new List<CustomModulePacked>();
    public List<CustomModulePacked> IIIOO = new List<CustomModulePacked>();
    public List<CustomModulePacked> IIIOI = new List<CustomModulePacked>();
    public List<CustomModulePacked> IIOII = new List<CustomModulePacked>();
    public List<CustomModulePacked> IIOIO = new List<CustomModulePacked>();
    public List<CustomModulePacked> IIOOI = new List<CustomModulePacked>();
    public List<CustomModulePacked> IIOOO = new List<CustomModulePacked>();
    public List<CustomModulePacked> IOOOO = new List<CustomModulePacked>();

    //tutorial parts.
    public List<CustomModulePacked> tutorialSequenceA = new List<CustomModulePacked>();
    public List<CustomModulePacked> tutorialSequenceB = new List<CustomModulePacked>();
    public List<CustomModulePacked> tutorialSequenceC = new List<CustomModulePacked>();


    /// <summary>
    /// Returns a random module from the list for the given exit code, never the same name as the
    /// last normal pick while the list holds another name. The list chosen must be non-empty,
    /// because Random.Range(0, 0) gives 0 and indexing an empty list throws. A code with no case,
    /// such as 0 or 2, returns the freshly constructed pack.
    /// </summary>
    public CustomModulePacked FetchNormalModule(int exitLocations)
    {
        CustomModulePacked tempPack = new CustomModulePacked();
        
        switch (exitLocations)
        {
            // Random.Range(int, int) excludes its upper bound, so the index always falls between 0
            // and Count - 1 of the chosen list.
            case 1: tempPack = OOOOI[UnityEngine.Random.Range(0, OOOOI.Count)]; break;
            case 10: tempPack = OOOIO[UnityEngine.Random.Range(0, OOOIO.Count)]; break;
            case 11: tempPack = OOOII[UnityEngine.Random.Range(0, OOOII.Count)]; break;
            case 111: tempPack = OOIII[UnityEngine.Random.Range(0, OOIII.Count)]; break;
            case 110: tempPack = OOIIO[UnityEngine.Random.Range(0, OOIIO.Count)]; break;
            case 100: tempPack = OOIOO[UnityEngine.Random.Range(0, OOIOO.Count)]; break;
            case 101: tempPack = OOIOI[UnityEngine.Random.Range(0, OOIOI.Count)]; break;
            case 1111: tempPack = OIIII[UnityEngine.Random.Range(0, OIIII.Count)]; break;
            case 1110: tempPack = OIIIO[UnityEngine.Random.Range(0, OIIIO.Count)]; break;
            case 1100: tempPack = OIIOO[UnityEngine.Random.Range(0, OIIOO.Count)]; break;
            case 1101: tempPack = OIIOI[UnityEngine.Random.Range(0, OIIOI.Count)]; break;
            case 1011: tempPack = OIOII[UnityEngine.Random.Range(0, OIOII.Count)]; break;
            case 1010: tempPack = OIOIO[UnityEngine.Random.Range(0, OIOIO.Count)]; break;
            case 1001: tempPack = OIOOI[UnityEngine.Random.Range(0, OIOOI.Count)]; break;
            case 1000: tempPack = OIOOO[UnityEngine.Random.Range(0, OIOOO.Count)]; break;
            case 10001: tempPack = IOOOI[UnityEngine.Random.Range(0, IOOOI.Count)]; break;
            case 10010: tempPack = IOOIO[UnityEngine.Random.Range(0, IOOIO.Count)]; break;
            case 10011: tempPack = IOOII[UnityEngine.Random.Range(0, IOOII.Count)]; break;
            case 10111: tempPack = IOIII[UnityEngine.Random.Range(0, IOIII.Count)]; break;
            case 10110: tempPack = IOIIO[UnityEngine.Random.Range(0, IOIIO.Count)]; break;
            case 10100: tempPack = IOIOO[UnityEngine.Random.Range(0, IOIOO.Count)]; break;
            case 10101: tempPack = IOIOI[UnityEngine.Random.Range(0, IOIOI.Count)]; break;
            case 11111: tempPack = IIIII[UnityEngine.Random.Range(0, IIIII.Count)]; break;
            case 11110: tempPack = IIIIO[UnityEngine.Random.Range(0, IIIIO.Count)]; break;
            case 11100: tempPack = IIIOO[UnityEngine.Random.Range(0, IIIOO.Count)]; break;
            case 11101: tempPack = IIIOI[UnityEngine.Random.Range(0, IIIOI.Count)]; break;
            case 11011: tempPack = IIOII[UnityEngine.Random.Range(0, IIOII.Count)]; break;
            case 11010: tempPack = IIOIO[UnityEngine.Random.Range(0, IIOIO.Count)]; break;
            case 11001: tempPack = IIOOI[UnityEngine.Random.Range(0, IIOOI.Count)]; break;
            case 11000: tempPack = IIOOO[UnityEngine.Random.Range(0, IIOOO.Count)]; break;
            case 10000: tempPack = IOOOO[UnityEngine.Random.Range(0, IOOOO.Count)]; break;
        }

        // The list for this code, named after it as above; null for a code with no case.
        List<CustomModulePacked> modules = (List<CustomModulePacked>)GetType().GetField(exitLocations.ToString("D5").Replace('0', 'O').Replace('1', 'I'))?.GetValue(this);

        //check so it don't repeat last piece
        if (tempPack.moduleName == previousModule && modules != null && modules.Exists(m => m.moduleName != previousModule))
        {
            // Draws again until the name differs. A list whose modules all share the previous
            // name keeps the repeat, as there is nothing else to draw.
            tempPack = FetchNormalModule(exitLocations);
        }
        else
        {
            // Both paths leave previousModule holding the name that is finally returned, because a
            // redraw sets it in its own else branch. The lookup formats the code as five digits
            // and swaps them for letters, so 10 becomes 00010 and then the field OOOIO. A code of
            // 0, a negative code, or a code with a digit 2 from duplicate exits names no field, so
            // modules is null and the fresh pack's name is stored here without a repeat check.
            previousModule = tempPack.moduleName;
        }

        // Example: OOOOI holds A, A and B, and the last pick was A. Drawing A triggers a redraw,
        // and each draw finds B with chance 1/3, so about three draws run on average before B
        // comes back. Every redraw is a nested call, so each repeated hit adds one level of stack.
        return tempPack;
    }

    /// <summary>
    /// Draws uniformly with no repeat check and leaves previousModule alone. An empty rewardModules
    /// list throws, because Random.Range(0, 0) gives 0 and index 0 is out of range.
    /// </summary>
    public CustomModulePacked FetchRewardModule()
    {
        return rewardModules[UnityEngine.Random.Range(0, rewardModules.Count)];
    }


    /// <summary>
    /// Converts list of exit coordinates into an integer number, example 1011.
    /// Return number is used as lookup selector for the struct.
    /// </summary>
    /// <param name="exits">Positive vector 3s with five values -2, -1, 0, 1, 2.</param>
    public int ConvertAccessToInt(List<Vector3> exits)
    {
        // Each exit adds a decimal place value chosen by its x, so the digits read left to right
        // as x = -2, -1, 0, 1, 2, the same order as the letters in the list names. Example: exits
        // at x = -1, 1 and 2 give 1000 + 10 + 1 = 1011, which FetchNormalModule maps to OIOII. An
        // empty list gives 0.
        int exitCode = 0;

        //loop through assigned exits to check direction and add a number representing such
        foreach (Vector3 item in exits)
        {
            //left
            if(item.x == -2)
            {
                // Only x is read, and it is compared by exact float equality, so y and z are
                // ignored and an x such as 0.5 or 3 adds nothing.
                exitCode += 10000;
                // The x tests exclude one another, so continue only skips the remaining
                // comparisons; it does not stop a second exit at the same x from adding again.
                continue;
            }
            if (item.x == -1)
            {
                exitCode += 1000;
                continue;
            }
            //middle
            if (item.x == 0)
            {
                // Duplicate exits are not filtered: two exits at x = 0 add 200, a code that
                // neither FetchNormalModule nor SortModuleIntoList has a case for.
                exitCode += 100;
                continue;
            }
            if (item.x == 1)
            {
                exitCode += 10;
                continue;
            }
            //right
            if (item.x == 2)
            {
                exitCode += 1;
                continue;
            }

        }

        return exitCode;
    }


    /// <summary>
    /// Clears all lists and thus removing all modules added to it.
    /// should only really be used for reloading changes mid play mode or cleaning up in between scenes.
    /// </summary>
    public void ClearLists()
    {
        // The tutorial sequence lists, tutorialChunk, speedUpModule and previousModule are left as
        // they are, so after a clear the next FetchNormalModule still avoids the name drawn before
        // it. Until the lists are refilled, any FetchNormalModule call for a listed code throws on
        // the empty list.
        totalModulesFound = 0;
        totalNormal = 0;
        totalReward = 0;
        OOOOI.Clear();
        OOOII.Clear();
        OOOIO.Clear();
        OOIII.Clear();
        OOIIO.Clear();
        OOIOO.Clear();
        OOIOI.Clear();
        OIIII.Clear();        
        OIIIO.Clear();
        OIIOO.Clear();
        OIIOI.Clear();
        OIOII.Clear();        
        OIOIO.Clear();
        OIOOI.Clear();
        OIOOO.Clear();
        IOOOI.Clear();
        IOOII.Clear();        
        IOOIO.Clear();
        IOIII.Clear();
        IOIIO.Clear();
        IOIOO.Clear();
        IOIOI.Clear();
        IIIII.Clear();        
        IIIIO.Clear();
        IIIOO.Clear();
        IIIOI.Clear();
        IIOII.Clear();        
        IIOIO.Clear();
        IIOOI.Clear();
        IIOOO.Clear();
        IOOOO.Clear();
        rewardModules.Clear();
    }

    /// <summary>
    /// Sorts Custom Module to appropriate list based on the build data from it.
    /// </summary>
    /// <param name="entriesOnCheckedModule">Exits this module has</param>
    /// <param name="obj">The actual custom module to sort in.</param>
    private void SortModuleIntoList(int entriesOnCheckedModule, CustomModulePacked obj)
    {
        // Each case adds obj to its own code's list, to IIIII, and to a further set of lists
        // written out case by case, so one module can be drawn for several exit codes. A code with
        // no case, such as 0 or one with a digit 2, files it nowhere. Nothing checks whether obj
        // is already present, so sorting it twice puts it in each list twice and doubles its
        // chance in the uniform draw. The counters are not changed here.
        switch (entriesOnCheckedModule)
        {
            // A module with an exit only at x = 2 goes into OOOOI, OOOII, OOIII, OIIII and IIIII,
            // codes that fill positions leftward from the right. It is not added to OOIOI or to
            // other codes that have x = 2 set with gaps.
            case 1:
                OOOOI.Add(obj);
                OOOII.Add(obj);
                OOIII.Add(obj);
                OIIII.Add(obj);
                IIIII.Add(obj);
                break;
            case 10:
                OOOIO.Add(obj);
                OOOII.Add(obj);
                OOIIO.Add(obj);
                OOIII.Add(obj);
                OIIIO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 11:
                OOOOI.Add(obj);
                OOOIO.Add(obj);
                OOOII.Add(obj);
                OOIIO.Add(obj);
                OOIII.Add(obj);
                OIIIO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 111:
                OOOOI.Add(obj);
                OOOII.Add(obj);
                OOOIO.Add(obj);
                OOIII.Add(obj);
                OOIIO.Add(obj);
                OOIOO.Add(obj);
                OOIOI.Add(obj);
                IIIOO.Add(obj);
                OIIOO.Add(obj);
                OIIIO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 110:
                OOOIO.Add(obj);
                OOIIO.Add(obj);
                OOIOO.Add(obj);
                IIIOO.Add(obj);
                OIIIO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 100:
                OOIOO.Add(obj);
                IIIOO.Add(obj);
                OIIOO.Add(obj);
                OOIIO.Add(obj);
                OIIIO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 101:
                OOOOI.Add(obj);
                OOIOO.Add(obj);
                OOIOI.Add(obj);
                IIIOI.Add(obj);
                OIIOI.Add(obj);
                OOIII.Add(obj);
                OIIII.Add(obj);
                IIIII.Add(obj);
                break;
            case 1111:
                OOOOI.Add(obj);
                OOOII.Add(obj);
                OOOIO.Add(obj);
                OOIII.Add(obj);
                OOIIO.Add(obj);
                OOIOO.Add(obj);
                OOIOI.Add(obj);
                OIIII.Add(obj);
                OIIIO.Add(obj);
                OIIOO.Add(obj);
                OIIOI.Add(obj);
                OIOII.Add(obj);
                OIOIO.Add(obj);
                OIOOI.Add(obj);
                OIOOO.Add(obj);
                IIIII.Add(obj);
                break;
            case 1110:
                OOOIO.Add(obj);
                OOIIO.Add(obj);
                OOIOO.Add(obj);
                OIIIO.Add(obj);
                OIIOO.Add(obj);
                OIOIO.Add(obj);
                OIOOO.Add(obj);
                OOOII.Add(obj);
                IIOOO.Add(obj);
                OOIII.Add(obj);
                IIIOO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 1100:
                OOIOO.Add(obj);
                OIIOO.Add(obj);
                OIOOO.Add(obj);
                IIOOO.Add(obj);
                OOIII.Add(obj);
                IIIOO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 1101:
                OOOOI.Add(obj);
                OOIOO.Add(obj);
                OOIOI.Add(obj);
                OIIOO.Add(obj);
                OIIOI.Add(obj);
                OIOOI.Add(obj);
                OIOOO.Add(obj);
                OOIII.Add(obj);
                OIIII.Add(obj);
                IIIOI.Add(obj);
                IIOOI.Add(obj);
                IIOII.Add(obj);
                IOIII.Add(obj);
                IIIII.Add(obj);
                break;
            case 1011:
                OOOOI.Add(obj);
                OOOII.Add(obj);
                OOOIO.Add(obj);
                OIOII.Add(obj);
                OIOIO.Add(obj);
                OIOOI.Add(obj);
                OIOOO.Add(obj);
                IIOOI.Add(obj);
                IIOIO.Add(obj);
                IIOII.Add(obj);
                OIIIO.Add(obj);
                IIIIO.Add(obj);
                OIIII.Add(obj);
                IIIII.Add(obj);
                break;
            case 1010:
                OOOIO.Add(obj);
                OIOIO.Add(obj);
                OIOOO.Add(obj);
                OIOII.Add(obj);
                IIOIO.Add(obj);
                IIOII.Add(obj);
                OIIIO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 1001:
                OOOOI.Add(obj);
                OIOOI.Add(obj);
                OIOOO.Add(obj);
                OIOII.Add(obj);
                IIOOI.Add(obj);
                IIOII.Add(obj);
                OIIII.Add(obj);
                IIIII.Add(obj);
                break;
            case 1000:
                OIOOO.Add(obj);
                IIOOO.Add(obj);
                OIIOO.Add(obj);
                OIIIO.Add(obj);
                IIIOO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            // A module with all five exits goes into all 31 lists, so it can be drawn for any exit
            // code.
            case 11111:
                OOOOI.Add(obj);
                OOOII.Add(obj);
                OOOIO.Add(obj);
                OOIII.Add(obj);
                OOIIO.Add(obj);
                OOIOO.Add(obj);
                OOIOI.Add(obj);
                OIIII.Add(obj);
                OIIIO.Add(obj);
                OIIOO.Add(obj);
                OIIOI.Add(obj);
                OIOII.Add(obj);
                OIOIO.Add(obj);
                OIOOI.Add(obj);
                OIOOO.Add(obj);
                IOOOI.Add(obj);
                IOOII.Add(obj);                
                IOOIO.Add(obj);
                IOIII.Add(obj);
                IOIIO.Add(obj);
                IOIOO.Add(obj);
                IOIOI.Add(obj);
                IIIII.Add(obj);
                IIIIO.Add(obj);
                IIIOO.Add(obj);
                IIIOI.Add(obj);
                IIOII.Add(obj);
                IIOIO.Add(obj);
                IIOOI.Add(obj);
                IIOOO.Add(obj);
                IOOOO.Add(obj);
                break;
            // A module with exits at both ends only goes into OOOOI, IOOOI, IOOOO and IIIII, so it
            // can answer a request for either end alone.
            case 10001:
                OOOOI.Add(obj);
                IOOOI.Add(obj);
                IOOOO.Add(obj);
                IIIII.Add(obj);
                break;
            case 10010:
                OOOIO.Add(obj);
                IOOIO.Add(obj);
                IOOOO.Add(obj);
                IOIIO.Add(obj);
                IOOII.Add(obj);
                IOIII.Add(obj);
                IIOIO.Add(obj);
                IIOII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 10011:
                OOOOI.Add(obj);
                OOOII.Add(obj);
                OOOIO.Add(obj);
                IOOOI.Add(obj);
                IOOII.Add(obj);                
                IOOIO.Add(obj);
                IOOOO.Add(obj);
                IOIII.Add(obj);
                IIOIO.Add(obj);
                IIOOI.Add(obj);
                IOIIO.Add(obj);
                IIOII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 10111:
                OOOOI.Add(obj);
                OOOII.Add(obj);
                OOOIO.Add(obj);
                OOIII.Add(obj);
                OOIIO.Add(obj);
                OOIOO.Add(obj);
                OOIOI.Add(obj);
                IOOOI.Add(obj);
                IOOII.Add(obj);
                IOOIO.Add(obj);
                IOIII.Add(obj);
                IOIIO.Add(obj);
                IOIOO.Add(obj);
                IOIOI.Add(obj);
                IOOOO.Add(obj);
                IIOOI.Add(obj);
                IIOII.Add(obj);
                IIIOI.Add(obj);
                IIIOO.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 10110:
                OOOIO.Add(obj);
                OOIIO.Add(obj);
                OOIOO.Add(obj);
                IOOIO.Add(obj);
                IOIIO.Add(obj);
                IOIOO.Add(obj);
                IOOOO.Add(obj);
                IIOIO.Add(obj);
                IIOII.Add(obj);
                IOIII.Add(obj);
                IIIOO.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 10100:
                OOIOO.Add(obj);
                IOIOO.Add(obj);
                IOOOO.Add(obj);
                IOIII.Add(obj);
                IOIIO.Add(obj);
                IIIOO.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 10101:
                OOOOI.Add(obj);
                OOIOO.Add(obj);
                OOIOI.Add(obj);
                IOOOI.Add(obj);
                IOIOO.Add(obj);
                IOIOI.Add(obj);
                IOOOO.Add(obj);
                IIIII.Add(obj);
                break;
            case 11110:
                OOOIO.Add(obj);
                OOIIO.Add(obj);
                OOIOO.Add(obj);
                OIIIO.Add(obj);
                OIIOO.Add(obj);
                OIOIO.Add(obj);
                OIOOO.Add(obj);
                IOOIO.Add(obj);
                IOIIO.Add(obj);
                IOIOO.Add(obj);
                IIIIO.Add(obj);
                IIIOO.Add(obj);
                IIOIO.Add(obj);
                IIOOO.Add(obj);
                IOOOO.Add(obj);
                IIOII.Add(obj);
                IOIII.Add(obj);
                OOOII.Add(obj);
                OOIII.Add(obj);
                OIIII.Add(obj);
                IIIII.Add(obj);
                break;
            case 11100:
                OOIOO.Add(obj);
                OIIOO.Add(obj);
                OIOOO.Add(obj);
                IOIOO.Add(obj);
                IIIOO.Add(obj);
                IIOOO.Add(obj);
                IOOOO.Add(obj);
                IOIII.Add(obj);
                IOIIO.Add(obj);
                OIIIO.Add(obj);
                OOIIO.Add(obj);
                OOIII.Add(obj);
                OIIII.Add(obj);
                IIIII.Add(obj);
                break;
            case 11101:
                OOOOI.Add(obj);
                OOIOO.Add(obj);
                OOIOI.Add(obj);
                OIIOO.Add(obj);
                OIIOI.Add(obj);
                OIOOI.Add(obj);
                OIOOO.Add(obj);
                IOOOI.Add(obj);
                IOIOO.Add(obj);
                IOIOI.Add(obj);
                IIIOO.Add(obj);
                IIIOI.Add(obj);
                IIOOI.Add(obj);
                IIOOO.Add(obj);
                IOOOO.Add(obj);
                IOIII.Add(obj);
                OIOII.Add(obj);
                OOIII.Add(obj);
                OIIII.Add(obj);
                IIIII.Add(obj);
                break;
            case 11011:
                OOOOI.Add(obj);
                OOOII.Add(obj);
                OOOIO.Add(obj);
                OIOII.Add(obj);
                OIOIO.Add(obj);
                OIOOI.Add(obj);
                OIOOO.Add(obj);
                IOOOI.Add(obj);
                IOOII.Add(obj);                
                IOOIO.Add(obj);
                IIOII.Add(obj);
                IIOIO.Add(obj);
                IIOOI.Add(obj);
                IIOOO.Add(obj);
                IOOOO.Add(obj);
                IOIII.Add(obj);
                IIIOI.Add(obj);
                OIIIO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 11010:
                OOOIO.Add(obj);
                OIOIO.Add(obj);
                OIOOO.Add(obj);
                IOOIO.Add(obj);
                IIOIO.Add(obj);
                IIOOO.Add(obj);
                IOOOO.Add(obj);
                IOOII.Add(obj);
                OIOII.Add(obj);
                IIOII.Add(obj);
                IOIII.Add(obj);
                OIIIO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            case 11001:
                OOOOI.Add(obj);
                OIOOI.Add(obj);
                OIOOO.Add(obj);
                IOOOI.Add(obj);
                IIOOI.Add(obj);
                IIOOO.Add(obj);
                IOOOO.Add(obj);
                IOOII.Add(obj);
                OIOII.Add(obj);
                IIIOI.Add(obj);
                IOIII.Add(obj);
                IIOII.Add(obj);
                OIIII.Add(obj);
                IIIII.Add(obj);
                break;
            case 11000:
                OIOOO.Add(obj);
                IIOOO.Add(obj);
                IOOOO.Add(obj);
                OIIOO.Add(obj);
                OIIIO.Add(obj);
                IIIOO.Add(obj);
                OIIII.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
            // This case mirrors case 1 for an exit only at x = -2: the module goes into IOOOO,
            // IIOOO, IIIOO, IIIIO and IIIII, filling positions rightward from the left.
            case 10000:
                IOOOO.Add(obj);
                IIOOO.Add(obj);
                IIIOO.Add(obj);
                IIIIO.Add(obj);
                IIIII.Add(obj);
                break;
        }

    }
}
