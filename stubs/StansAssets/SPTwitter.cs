// Stand-in for Stan's Assets Twitter (SPTwitter), plain stand-in: init and sign-in succeed; posting succeeds for a
// signed-in user and hands back what was posted. Answers come on the next frame.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class TWResult
{
	public readonly bool IsSucceeded;
	public readonly string data;

	public TWResult(bool succeeded, string data)
	{
		IsSucceeded = succeeded;
		this.data = data;
	}
}

public class SPTwitter : Singleton<SPTwitter>
{
	public event Action<TWResult> OnTwitterInitedAction = delegate { };
	public event Action<TWResult> OnAuthCompleteAction = delegate { };
	public event Action<TWResult> OnPostingCompleteAction = delegate { };

	bool inited;
	public bool IsAuthed { get; private set; }

	public void Init()
	{
		inited = true;
		NextFrame.Run(this, () => OnTwitterInitedAction(new TWResult(true, string.Empty)));
	}

	public void AuthenticateUser()
	{
		IsAuthed = inited;
		NextFrame.Run(this, () => OnAuthCompleteAction(new TWResult(IsAuthed, string.Empty)));
	}

	public void Post(string status, Texture2D texture = null)
	{
		bool posted = IsAuthed;
		NextFrame.Run(this, () => OnPostingCompleteAction(new TWResult(posted, posted ? status : string.Empty)));
	}
}
