/*
 * Asks a new player for a nickname and sends an account-creation request to the login server.
 * OKClick checks the name locally, in order: allowed characters, non-empty, word filter; only then
 * does it send. The ack either closes the popup or shows a mapped error on a label that fades out
 * over five seconds in Update. Closing is replaced by a yes/no prompt, and answering yes leads to
 * the exit scene.
 */
using ConstContainer;
using Shared;
using System;
using System.Text;
using UnityEngine;
using YMPacket;

public class YMUICreateAccountPopup : YMUIPopup
{
	private YMUICreateAccountPopupInfo _UIPopupInfo;

	public UIInput NickNameInput;

	public UILabel ErrorLabel;

	private bool _IsShowErrorMessage;

	private float _CurrentTimeErrorMessage;

	/// <summary>
	/// Copy of the label colour taken in Initialize; only its alpha changes, so the original hue is
	/// kept.
	/// </summary>
	private Color _ErrorMessageColor;

	/// <summary>
	/// Fade length in seconds.
	/// </summary>
	private float _TotalTimeErrorMessage = 5f;

	/// <summary>
	/// Returns false at the first character outside the allowed sets; a-z, A-Z and 0-9 are always
	/// accepted. An empty string returns true, which is why OKClick checks the length afterwards.
	/// </summary>
	public static bool CheckNickName(string Nickname)
	{
		string text = Nickname;
		StringBuilder stringBuilder = new StringBuilder();
		YMLanguage language = YMManagerOfManager.GetInstance().Language;
		string text2 = text;
		foreach (char c in text2)
		{
			if (c >= 'a' && c <= 'z')
			{
				stringBuilder.Append(c);
				continue;
			}
			if (c >= 'A' && c <= 'Z')
			{
				stringBuilder.Append(c);
				continue;
			}
			if (c >= '0' && c <= '9')
			{
				stringBuilder.Append(c);
				continue;
			}
			// The Korean language setting accepts one extra character range; any other setting
			// accepts that range plus three more.
			if (language == YMLanguage.YML_KOREAN)
			{
				if (c >= '가' && c <= '\ud7af')
				{
					stringBuilder.Append(c);
					continue;
				}
			}
			else
			{
				if (c >= '가' && c <= '\ud7af')
				{
					stringBuilder.Append(c);
					continue;
				}
				if (c >= '\u3400' && c <= '\u3dbf')
				{
					stringBuilder.Append(c);
					continue;
				}
				if (c >= '\u4e00' && c <= '龯')
				{
					stringBuilder.Append(c);
					continue;
				}
				if (c >= '豈' && c <= '\ufaff')
				{
					stringBuilder.Append(c);
					continue;
				}
			}
			return false;
		}
		return true;
	}

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		_UIPopupInfo = (UIPopupInfo as YMUICreateAccountPopupInfo);
		ErrorLabel.gameObject.SetActive(false);
		// Must run before any error is shown, because ShowErrorMessage writes this stored colour
		// back to the label.
		_ErrorMessageColor = ErrorLabel.color;
	}

	public void OKClick()
	{
		if (!CheckNickName(NickNameInput.value))
		{
			ShowErrorMessage(YMDataManager.GetInstance().GetString(507, "영문, 숫자, 완성형 한글만 사용할 수 있습니다."));
			return;
		}
		// Reached only after the character check, which lets an empty name through.
		if (NickNameInput.value.Length <= 0)
		{
			ShowErrorMessage(YMDataManager.GetInstance().GetString(509, "닉네임을 입력하세요."));
			return;
		}
		YMWordFilteringTable yMWordFilteringTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_WORD_FILTERING) as YMWordFilteringTable;
		// A missing filtering table skips the word check instead of blocking the name.
		if (yMWordFilteringTable != null && yMWordFilteringTable.IsFilteringWorld(NickNameInput.value))
		{
			ShowErrorMessage(YMDataManager.GetInstance().GetString(506, "사용할 수 없는 문자가 포함되어 있습니다."));
			return;
		}
		YMLSPacketCreateAccountReq yMLSPacketCreateAccountReq = new YMLSPacketCreateAccountReq();
		yMLSPacketCreateAccountReq.m_NickName = NickNameInput.value;
		YMLSPacketCreateAccountAck packetBase = new YMLSPacketCreateAccountAck();
		MonoSingleton<YMLoginServer>.Instance.Send(yMLSPacketCreateAccountReq, packetBase, CreateAccountAck);
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);
	}

	public void CreateAccountAck(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		// A timeout only hides the indicator; no message is shown.
		if (!TimeOut)
		{
			YMLSPacketCreateAccountAck yMLSPacketCreateAccountAck = PacketBase as YMLSPacketCreateAccountAck;
			// A result that matches no case still shows a message; this one stays "ERROR".
			string text = "ERROR";
			switch (yMLSPacketCreateAccountAck.m_Result)
			{
			case YMLSPacketCreateAccountAck.YMLSPacketResultType.NONE:
				// Made: the login goes on with the login ack the server sends next.
				DestoryPopup();
				return;
			case YMLSPacketCreateAccountAck.YMLSPacketResultType.ERROR_SAME_NICK_NAME:
				text = YMDataManager.GetInstance().GetString(500, "이미 같은 닉네임이 있습니다.");
				break;
			case YMLSPacketCreateAccountAck.YMLSPacketResultType.ERROR_MM_SERVER:
				text = YMDataManager.GetInstance().GetString(501, "서버에 접속할 수 없습니다. (-100)");
				break;
			case YMLSPacketCreateAccountAck.YMLSPacketResultType.ERROR_ID:
				text = YMDataManager.GetInstance().GetString(502, "정상적인 카카오 아이디가 아닙니다.");
				break;
			case YMLSPacketCreateAccountAck.YMLSPacketResultType.ERROR_NICK_NAME:
				text = YMDataManager.GetInstance().GetString(505, "사용할 수 없는 닉네임입니다.");
				break;
			case YMLSPacketCreateAccountAck.YMLSPacketResultType.ERROR_DB:
				text = YMDataManager.GetInstance().GetString(503, "계정생성 DB 에러");
				break;
			}
			ShowErrorMessage(text);
		}
	}

	/// <summary>
	/// Replaces the normal close: the popup stays open until the player confirms exiting.
	/// </summary>
	public override void ClosePopup()
	{
		YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(34, "알림"), YMDataManager.GetInstance().GetString(508, "닉네임을 생성하지 않으면 게임이 종료됩니다.\n종료 하시겠습니까?"), ExitOK);
	}

	private void ExitOK(GameObject Object)
	{
		YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_EXIT);
		DestoryPopup();
	}

	private void ShowErrorMessage(string Message)
	{
		_IsShowErrorMessage = true;
		ErrorLabel.gameObject.SetActive(true);
		ErrorLabel.text = Message;
		// Resetting the timer restarts the fade, so a new error shown mid-fade is fully opaque
		// again.
		_CurrentTimeErrorMessage = 0f;
		_ErrorMessageColor.a = 1f;
		ErrorLabel.color = _ErrorMessageColor;
	}

	private void Update()
	{
		if (_IsShowErrorMessage)
		{
			_CurrentTimeErrorMessage += Time.deltaTime;
			// Alpha falls linearly, e.g. 2.5 s in it is 1 - 2.5/5 = 0.5. Past 5 s it dips below 0
			// for that frame, and then the label is hidden.
			_ErrorMessageColor.a = 1f - _CurrentTimeErrorMessage / _TotalTimeErrorMessage;
			ErrorLabel.color = _ErrorMessageColor;
			if (_CurrentTimeErrorMessage > _TotalTimeErrorMessage)
			{
				ErrorLabel.gameObject.SetActive(false);
				_IsShowErrorMessage = false;
			}
		}
	}
}
