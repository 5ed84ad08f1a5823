using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class TimeManager
{
	private static TimeManager _timeManager;
	private string _freeUrl = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=3";
	private string _timeUrl = "http://api.k780.com:88/?app=life.time&appkey=YOUR_APP_KEY&sign=YOUR_SIGN&format=json";

	public static TimeManager Instance {
		get {
			if (_timeManager == null) {
				_timeManager = new TimeManager ();
			}
			return _timeManager;
		}
	}

	public delegate void GetDateCompleteDelegate (int time);

	public event GetDateCompleteDelegate OnGetTimeCoplete;

	public IEnumerator GetTimeByFreeWeb ()
	{
		WWW www = new WWW (_freeUrl);
		int time = 0;
		yield return www;
		// The event fires on both success and failure, so handlers must treat 0 as a failed
		// request.
		if (www.isDone && string.IsNullOrEmpty (www.error)) {
			time = SpliteTime (www.text);
		} else {
			time = 0;
		}
		if (OnGetTimeCoplete != null) {
			OnGetTimeCoplete (time);
		}
	}

	public IEnumerator GetTimeByMoney ()
	{
		WWW www = new WWW (_timeUrl);
		int time = 0;
		yield return www;
		if (www.isDone && string.IsNullOrEmpty (www.error)) {
			JsonData jsonData = JsonMapper.ToObject (www.text);
			JsonData result = jsonData ["result"];
			// The timestamp is read as text and parsed as whole seconds, with no division.
			time = int.Parse (result ["timestamp"].ToString ());
		} else {
			time = 0;
		}
		if (OnGetTimeCoplete != null) {
			OnGetTimeCoplete (time);
		}
	}

	private int SpliteTime (string timeText)
	{
		// Takes the text after the first '=' as milliseconds and divides it by 1000. For example,
		// "t=1500000000123" becomes 1500000000.
		string[] parts = timeText.Split (new char[]{ '=' });
		//注意python包含毫秒，c#精确到百纳秒
		//python 时间戳转换 cs 时间格式   python 13位时间戳 / 1000L 变为 11位
		//python 秒精度 10位      cs 秒精度 10位
		//python 毫秒级精度 13位  cs 秒精度 10位  11位需要除以1000
		return (int)(long.Parse (parts [1]) / 1000);

	}
}
