// Stand-in for the Facebook SDK's FB class: a plain sign-in and share service. Init calls back at once,
// Login marks the user logged in, Logout clears it, Feed and API record the post in Posts and call back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);

	// One recorded post: Path is "me/feed" for Feed, the graph path for API; Fields holds Feed's named
	// arguments; Form is the form API sent.
	public class FBPost
	{
		public string Path;
		public HttpMethod Method;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		public WWWForm Form;
	}

	public static class FB
	{
		private static int m_PostCount = 0;

		public static readonly List<FBPost> Posts = new List<FBPost>();

		public static bool IsLoggedIn { get; private set; }
		public static string UserId { get; private set; }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Debug.Log("FB: initialised");
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
			Debug.Log("FB: app activated");
		}

		public static void Login(string scope, FacebookDelegate callback = null)
		{
			IsLoggedIn = true;
			UserId = Guid.NewGuid().ToString("N");
			Debug.Log("FB: logged in as " + UserId + " (" + scope + ")");
			if (callback != null)
			{
				callback(new FBResult("{\"user_id\":\"" + UserId + "\"}", null, null));
			}
		}

		public static void Logout()
		{
			IsLoggedIn = false;
			UserId = string.Empty;
			Debug.Log("FB: logged out");
		}

		public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
			string picture, string mediaSource, string actionName, string actionLink, string reference,
			Dictionary<string, string[]> properties, FacebookDelegate callback)
		{
			FBPost post = new FBPost();
			post.Path = "me/feed";
			post.Method = HttpMethod.POST;
			post.Fields["toId"] = toId;
			post.Fields["link"] = link;
			post.Fields["linkName"] = linkName;
			post.Fields["linkCaption"] = linkCaption;
			post.Fields["linkDescription"] = linkDescription;
			post.Fields["picture"] = picture;
			post.Fields["mediaSource"] = mediaSource;
			post.Fields["actionName"] = actionName;
			post.Fields["actionLink"] = actionLink;
			post.Fields["reference"] = reference;
			Send(post, callback);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
		{
			FBPost post = new FBPost();
			post.Path = query;
			post.Method = method;
			post.Form = formData;
			Send(post, callback);
		}

		private static void Send(FBPost post, FacebookDelegate callback)
		{
			FBResult result;
			if (IsLoggedIn)
			{
				Posts.Add(post);
				m_PostCount++;
				Debug.Log("FB: posted to " + post.Path);
				result = new FBResult("{\"id\":\"" + UserId + "_" + m_PostCount + "\"}", null, null);
			}
			else
			{
				Debug.Log("FB: not logged in, nothing posted to " + post.Path);
				result = new FBResult(null, "not logged in", null);
			}
			if (callback != null)
			{
				callback(result);
			}
		}
	}
}
