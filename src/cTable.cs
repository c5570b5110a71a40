// The table being played and its karma powers. The powers' table scripts are not in this build: none is ever running.
public static class cTable
{
	public static bool isShieldRumble = false;

	public static bool IsOceanTable()
	{
		return cMasterPrefs.Instance.TableId == gConstants.oceanTableId;
	}

	public static bool IsJungleTable()
	{
		return cMasterPrefs.Instance.TableId == gConstants.jungleTableId;
	}

	public static bool isPortalActive() { return false; }
	public static bool isQuakeOn() { return false; }
	public static bool isShieldActive() { return false; }
	public static bool isTornadoActive() { return false; }
	public static bool isMegaDozerActive() { return false; }
	public static bool isCannonActive() { return false; }
	public static bool isCoinQuakeEgyptOn() { return false; }
	public static bool isPigmyAmbushActive() { return false; }
	public static bool isMonkeyMegaDozerActive() { return false; }
	public static bool isSpiritCallActive() { return false; }
	public static bool isJungleFenceActive() { return false; }
}
