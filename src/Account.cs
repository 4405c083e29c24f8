using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> The player's account figures. VIP accounts are bought, so an account starts free. </summary>
public class Account
{
	public static ObscuredString account_type = "Free";
	public static ObscuredInt deul_tokens;
	public static ObscuredInt experience;
	/// <summary> Skill points the account has earned, spent or not. </summary>
	public static ObscuredInt skill_points_earned;
	public static ObscuredInt seconds_till_next_ad = 180;
	public static ObscuredInt levels_till_next_interstitial = 3;
	public static ObscuredInt levels_till_next_interstitial_original_value = 3;
}
