/// <summary>
/// Caches the user agent from AndroidInterface and asks it again whenever the cached value is null
/// or empty.
/// </summary>
public class UserAgentService : Singleton<UserAgentService>
{
	string userAgent = null;

	public UserAgentService () {}

	public string GetUserAgent() {
		if (string.IsNullOrEmpty(userAgent)) {
			userAgent = AndroidInterface.Instance.GetDeviceInfo("user_agent");
		}
		return userAgent;
	}
}
