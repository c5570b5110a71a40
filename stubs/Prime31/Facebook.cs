// Stand-in for Prime31's Facebook plug-in (Facebook, FacebookAndroid, FacebookManager, FacebookMeResult, P31Error).
// No Facebook is reached: login fails (loginFailedEvent) unless the host or a test named a user in Facebook.namedUser;
// then login opens a session (sessionOpenedEvent) and the Graph "me" call answers that user. No profile pictures.
// The session is kept on the install (a file under Application.persistentDataPath) from a login until logout.
// Events are raised at once, inside the call.
using System;
using System.IO;
using UnityEngine;

namespace Prime31
{
	public class P31Error
	{
		public string message;
	}

	public class FacebookMeResult
	{
		public string id;
		public string name;
		public string username;
		public string email;
	}

	public static class FacebookManager
	{
		public static Action sessionOpenedEvent;
		public static Action<P31Error> loginFailedEvent;
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		// Host/test hook: the Facebook user signed in on this device (null: nobody, login fails).
		public static FacebookMeResult namedUser;

		public void getMe(Action<string, FacebookMeResult> completionHandler)
		{
			if (FacebookAndroid.isSessionValid())
				completionHandler(null, namedUser);
			else
				completionHandler("No open Facebook session.", null);
		}

		public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
		{
			completionHandler(null);
		}
	}

	public static class FacebookAndroid
	{
		// the signed-in user's id
		static string SessionFile { get { return Path.Combine(Application.persistentDataPath, "facebook_session"); } }

		public static void init(bool printKeyHash) {}

		public static bool isSessionValid()
		{
			return Facebook.namedUser != null && File.Exists(SessionFile) && File.ReadAllText(SessionFile) == Facebook.namedUser.id;
		}

		public static void loginWithReadPermissions(string[] permissions)
		{
			if (Facebook.namedUser != null)
			{
				File.WriteAllText(SessionFile, Facebook.namedUser.id);
				FacebookManager.sessionOpenedEvent?.Invoke();
			}
			else
				FacebookManager.loginFailedEvent?.Invoke(new P31Error { message = "No Facebook user on this device." });
		}

		public static void logout() { File.Delete(SessionFile); }
	}
}
