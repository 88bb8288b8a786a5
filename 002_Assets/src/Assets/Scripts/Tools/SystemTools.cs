/*
 * Static helpers for hashing and time; every helper except the Unix timestamp reads the device's
 * local clock.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 加密与时间工具
/// </summary>
public class SystemTools
{
	//字符串（UTF-8）的 MD5，32 位小写十六进制
	public static string MDFive(string str)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			// "x2" writes each byte as two lowercase hex digits, giving 32 characters for MD5's 16
			// bytes.
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}

	//当前时间戳（秒）
	public static int GetSystemTimestamp()
	{
		// Casts the UTC seconds since the Unix epoch to int.
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	//今天已过的秒数
	public static int GetSystemTime()
	{
		return (int)DateTime.Now.TimeOfDay.TotalSeconds;
	}

	//配置的 "时:分"（或 "时:分:秒"）是一天中的第几秒，只算时和分
	public static int GetConfigHourMinute(string time)
	{
		string[] arr = time.Split(':');
		// Seconds are ignored: "09:30:15" gives 9*3600 + 30*60 = 34200.
		return int.Parse(arr[0]) * 3600 + int.Parse(arr[1]) * 60;
	}

	//星期几：0 是星期天
	public static int GetSystemWeek()
	{
		return (int)DateTime.Now.DayOfWeek;
	}

	//今天的日期，与配置的开放日期同格式：2014-08-01
	public static string GetSystemYmd()
	{
		return DateTime.Now.ToString("yyyy-MM-dd");
	}

	//今天的日期：20140801
	public static string GetSystemYMD()
	{
		return DateTime.Now.ToString("yyyyMMdd");
	}
}
