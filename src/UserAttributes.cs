/// <summary>
/// Declares private string fields for a user's identity, attribution, device and settings
/// attributes; the only constructor is empty and leaves every field null.
/// </summary>
public class UserAttributes
{
	private string platform;
	private string anonymous_id;
	private string country;
	private string facebook_id;
	private string email;
	private string first_name;
	private string last_name;
	private string gender;
	private string af_status;
	private string media_source;
	private string campaign;
	private string adgroup;
	private string install_game_version;
	private string game_version;
	private string device_type;
	private string device_brand;
	private string device_model;
	private string click_time;
	private string install_time;
	private string registration_date;
	private string music_on;
	private string sound_on;
	private string notifications_on;

	public UserAttributes()
	{
	}
}
