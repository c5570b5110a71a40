// Each step is a bit index in cMasterPrefs.TutorialInfo.
public enum TutorialSteps
{
	tStepTapHere,
	tStepUpcomingPrizeChange,
	tStepMainMenu,
	tStepKarmaPortion
}
