/*
 * Stores completion of each tutorial step as one bit of the TutorialInfo int, using the step's
 * enum value as the bit index, and shows a step only while its bit is clear and its level or quest
 * condition holds. The karma-used step is tracked apart, under a PlayerPrefs string key.
 */
using UnityEngine;

public static class cTutorialData 
{
    // step Key
    public const string karmaUseTutorialStepKey = "KarmaUsedStepCompleted";
    public static bool ShouldShowTutorial( TutorialSteps stepId)
    {
        if( IsTutorialStepInComplete( stepId ) && TutorialStepConditionMeet( stepId))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    public static void MarkTutorialStepComplete( TutorialSteps stepId)
    {
        if (IsTutorialStepInComplete(stepId))
        {
            // A step with enum value 2 sets mask 4; a bit already set is left alone.
            cMasterPrefs.Instance.TutorialInfo = cMasterPrefs.Instance.TutorialInfo | (1 << (int)stepId);
        }
    }
    
    private static bool IsTutorialStepComplete( TutorialSteps stepId)
    {
        return (cMasterPrefs.Instance.TutorialInfo & (1 << (int)stepId)) != 0 ;
    }
    
    private static bool IsTutorialStepInComplete( TutorialSteps stepId)
    {
        return !IsTutorialStepComplete( stepId);
    }
    
    private static bool TutorialStepConditionMeet( TutorialSteps stepId)
    {
        bool conditionMet = false;
        // Unlisted steps log an error and stay hidden.
        switch( stepId )
        {
        case TutorialSteps.tStepTapHere:
            conditionMet = cMasterPrefs.Instance.Level < 3;
            break;
            
        case TutorialSteps.tStepUpcomingPrizeChange:
            conditionMet = ( cMasterPrefs.Instance.CurrentQuestCard == 3);
            break;
            
        case TutorialSteps.tStepMainMenu:
            conditionMet = (cMasterPrefs.Instance.Level > 2);
            break;
        case TutorialSteps.tStepKarmaPortion:
            conditionMet = (cMasterPrefs.Instance.Level > 1);
            break;
            
        default:
            Debug.LogError("This tutorial step has not been implemented yet.");
            break;
        }
        return conditionMet;
    } 

    // helpers
    public static void MarkKarmaUseStepCompleted()
    {
        PlayerPrefs.SetString(karmaUseTutorialStepKey, "StepCompleted");
    }

    public static bool ShouldShowKarmaUsedStep()
    {
        // True only while the key has not been written and Level is below 2;
        // MarkKarmaUseStepCompleted writes the key and ends it.
        string stepStatus = PlayerPrefs.GetString(karmaUseTutorialStepKey, string.Empty);
        if (stepStatus == string.Empty && cMasterPrefs.Instance.Level < 2)
        {
            return true;
        }

        return false;
    }
}
