/*
 * Holds one invitable friend's id token, name and picture URL read from a dictionary, plus a
 * settable invited flag. Reload sets the URL that AddAvatarCallback loads from.
 */
using System.Collections.Generic;
using UnityEngine;
	
public class FacebookInvitableFriendData
{
	public FacebookInvitableFriendData()
	{}

	// 回调
	public event GetUserAvatarResult OnGetAvatar;

	// 属性
	private string _token = null;
	public string Token { get { return _token; } }

	private string _name = null;
	public string Name { get { return _name; } }

	private string _url = null;
	public string Url { get { return _url; } }

	private bool _invited = false;
	public bool Invited
	{
		get { return _invited; }
		set { _invited = value; }
	}

	public void Reload(Dictionary<string, object> data)
	{
		_token = DictionaryConvert.stringValue(data, "id", (string)null);
		_name = DictionaryConvert.stringValue(data, "name", (string)null);
		_url = GraphUtil.DeserializePictureURL(data);
	}

	// 加载头像
	public void AddAvatarCallback(GetUserAvatarResult result)
	{
		OnGetAvatar += result;

		// Each call starts its own load, and on completion fires the whole event, so earlier
		// subscribers are invoked again.
		DataHandler<FacebookManager>.Instance.LoadAvatarFromURL(_url, (texture) => {
			if (OnGetAvatar != null)
			{
				// An exception in one handler is logged and skips the remaining handlers.
				try 
				{
					OnGetAvatar(texture);
				}
				catch
				{
					Common.Log ("错误");
				}
			}});
	}

	public void RemoveAvatarCallback(GetUserAvatarResult result)
	{
		OnGetAvatar -= result;
	}
}
