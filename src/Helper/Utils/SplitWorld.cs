/*
 * Static string utilities for width-aware length and truncation, plus an HTTP POST helper. Length
 * counts ASCII characters as 1 and others as 2. SubStringRight keeps a tail within a budget
 * weighted 1 or 2 per character, and SubString keeps the longest prefix whose UTF-8 size fits.
 * PostHttpForm sends a UTF-8 body and returns the response text, using CheckValidationResult for
 * certificate checks.
 */
using System;
using ValvaTo.Helper.Utils;

namespace ValvaTo.Helper.Utils
{
	public static class SplitWorld
	{
		/// <summary>
		/// 取得字符串长度(中文和全角字符算2个长度，ascii字符算一个)
		/// </summary>
		/// <param name="str">待检测的字符串</param>
		public static int Length(string str)
		{
			if (string.IsNullOrEmpty(str))
				return 0;

			int length = 0;
			// ASCIIEncoding turns every non-ASCII character into '?' (63), so that byte is counted
			// twice unless the text holds a real '?' there. For example, "a中" has length 3.
			System.Text.ASCIIEncoding Unicode = new System.Text.ASCIIEncoding();
			byte[] bytes = Unicode.GetBytes(str);

			for (int i = 0; i <= bytes.Length - 1; i++)
			{
				if (bytes[i] == 63 && str[i] != '?')
					length++;
				length++;
			}
			return length;
		}

		public static string SubStringRight(string str, int len)
		{
			string rstr = string.Empty;

			if (string.IsNullOrEmpty(str))
			{
				return rstr;
			}

			//保存字符串的总字节数
			int totalByte = System.Text.Encoding.Default.GetByteCount(str);

			//保存字符串的总长度
			int totalLen = str.Length;

			//字符串当前已占有的字节数
			int nowLen = 0;

			//保存切割的起始位置
			int startPos = 0;

			//如果字符串包含有汉字且字符串长度超过了len
			if (totalByte > len)
			{
				// Walks from the end, counting characters above 255 as 2 and others as 1. For
				// "xab中" with len 3, 中 adds 2 and 'b' brings the total to 3, which equals len, so
				// startPos is 2 and the result is "b中". If a character would overshoot, the cut
				// starts just after it.
				for (int i = totalLen - 1; i >= 0; i--)
				{
					//如果是汉字
					if (Convert.ToInt32(str.ToCharArray()[i]) > 255)
					{
						//如果再加上汉字的两个字节超过len
						if (nowLen + 2 > len)
						{
							startPos = i + 1;
							break;
						}
						else
						{
							nowLen += 2;
						}
					}
					else
					//如果不是汉字
					{
						//如果再加上1个字节超过len
						if (nowLen + 1 > len)
						{
							startPos = i + 1;
							break;
						}
						else
						{
							nowLen += 1;
						}
					}
					if (nowLen == len)
					{
						startPos = i;
						break;
					}
				}

				// If the loop finishes without a break, startPos stays 0 and the whole string is
				// returned. With len 0, startPos becomes the string length, so the result is
				// empty.
				if (0 <= startPos && startPos < totalByte)
				{
					rstr = str.Substring(startPos);
				}
			}
			//如果该字符串长度未超过len
			else
			{

				rstr = str;
			}
			return rstr;
		}


		/// <summary>
		/// 截取指定长度的字符串
		/// </summary>
		/// <param name="str">要截取的字符串</param>
		/// <param name="len">要截取的长度</param> 
		public static string SubString(string str, int len)
		{
			string rstr = string.Empty;

			if (string.IsNullOrEmpty(str))
			{
				return rstr;
			}

			//保存字符串的总字节数
			int totalByte = System.Text.Encoding.UTF8.GetByteCount(str);

			//保存字符串的总长度
			int totalLen = str.Length;

			//字符串当前已占有的字节数
			int nowLen = 0;

			//保存切割后的字符串长度
			int cutLen = 0;

			//如果字符串的字节数超过了len
			if (totalByte > len)
			{
				// Re-encodes each growing prefix, so the cost grows with the square of the length.
				// For "ab中" and len 4, the prefixes weigh 1, 2 and 5 UTF-8 bytes, so cutLen stops
				// at 2 and "ab" is returned. If even the first character is too large, the result
				// is empty.
				for (int i = 1; i <= totalLen; i++)
				{
					nowLen = System.Text.Encoding.UTF8.GetBytes(str.Substring(0, i)).Length;
					if (nowLen > len)
					{
						break;
					}
					cutLen = i;
				}

				if (cutLen > 0)
				{
					rstr = str.Substring(0, cutLen);
				}
				else
				{
					rstr = "";
				}
			}
			//如果字符串的字节数未超过len
			else
			{
				rstr = str;
			}

			return rstr;

		}

		public static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
		{
			// Accepts a server certificate only when validation reports no policy errors.
			return errors == System.Net.Security.SslPolicyErrors.None;
		}

		/// <summary>
		/// 封装一个HttpPost的类
		/// </summary>
		/// <param name="url"></param>
		/// <param name="postData"></param>
		/// <param name="authorization"></param>
		/// <param name="contentType"></param>
		/// <returns></returns>
		public static string PostHttpForm(string url, string postData, string authorization, string contentType)
		{
			try
			{
				System.Net.HttpWebRequest HttpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);

				HttpWebRequest.Method = "POST";
				HttpWebRequest.ContentType = contentType;

				HttpWebRequest.UserAgent = null;
				// HTTP/1.0 without keep-alive opens a new connection on each call.
				HttpWebRequest.KeepAlive = false;
				HttpWebRequest.ProtocolVersion = System.Net.HttpVersion.Version10;

				// ServerCertificateValidationCallback is static, so this assignment applies to
				// every later HttpWebRequest in the process, not only this one.
				System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);


				if (!string.IsNullOrWhiteSpace(authorization))
					HttpWebRequest.Headers[System.Net.HttpRequestHeader.Authorization] = authorization;

				// With a blank postData nothing is written to the request stream, and the POST
				// goes out with no body.
				if (!string.IsNullOrWhiteSpace(postData))
				{
					byte[] payload = System.Text.Encoding.UTF8.GetBytes(postData);
					using (System.IO.Stream stream = HttpWebRequest.GetRequestStream())
					{
						stream.Write(payload, 0, payload.Length);
						stream.Close();
					}
				}

				// Any exception, including an HTTP error status that makes GetResponse throw, is
				// caught below. A failed request and an empty response therefore both return an
				// empty string.
				using (System.Net.HttpWebResponse HttpWebResponse = (System.Net.HttpWebResponse)HttpWebRequest.GetResponse())
				{
					using (System.IO.Stream stream = HttpWebResponse.GetResponseStream())
					{
						System.IO.StreamReader sr = new System.IO.StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
						return sr.ReadToEnd();
					}
				}
			}
			catch (Exception)
			{
			}
			return "";
		}

	}
}
