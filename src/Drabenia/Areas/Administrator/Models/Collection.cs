/*
 * Holds stateless helpers for the admin area: email checks, finding the tenant subdomain from a
 * host, removing HTML tags, highlighting search matches, building URL slugs and image names, and
 * encoding and hashing. EncryptString and DecryptString are a plain Base64 round trip over ASCII,
 * and Authentication uses them for the stored session value. Encrypt uses TripleDES, and
 * EncryptPassword returns a SHA-512 digest as hex text.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Drabenia.Areas.Administrator.Models
{
	public class Collection 
    {

		public static bool IsValidEmail(string email)
		{
			try
			{
				var addr = new MailAddress(email);

				return addr.Address == email;
			}
			catch
			{
				return false;
			}
		}

		public static string GetSubDomain(string DomainName)
        {
			if (DomainName == "localhost:44308")
				return "sampletenant";

			string[] ListDomains = DomainName.Split('.');

			int subNumber = 0;

			//Domainin başına www eklenmiş olabilir, bunu tespit edip number arttırıyoruz.
			if (ListDomains[0] == "www")
				subNumber = 1;

			return string.Format("{0}", ListDomains[subNumber]);
		}

		/// <summary>
		/// Html Tag'lerini temizler gerçek metni dönderir.
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static string StripHTML(string input)
		{
			// The lazy pattern removes each tag on its own. Because "." does not match a newline,
			// a tag that spans two lines is left in place.
			return Regex.Replace(input, "<.*?>", String.Empty);
		}

		/// <summary>
		/// Art arda gelen tireleri tek tireye indirir.
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public static string UrlCorrector(string url)
		{
			// A single Replace is not enough, because "----" becomes "--"; the loop repeats until
			// no pair of hyphens is left. For example, "a---b" becomes "a--b" and then "a-b".
			while (url.IndexOf("--") > -1)
			{
				url = url.Replace("--", "-");
			}


			return url;
		}

		/// <summary>
		/// Gelen mintine göre arama filtrelerde rengin değiştirir html yapar.
		/// </summary>
		/// <param name="Title"></param>
		/// <param name="Search"></param>
		/// <returns></returns>
		public static string AssignColor(string Title, string Search)
		{
			// When a search term is given, both strings are lowercased, so the returned title is
			// always lowercase. The match is tested on the full title, but the title is cut to 80
			// characters plus "..." before the highlight is added, so a match beyond the 80th
			// character gets no span. Without a search term, the title keeps its case and is only
			// shortened.
			if (!string.IsNullOrEmpty(Search))
			{
				Title = Title.ToLower();
				Search = Search.ToLower();


				int matchIndex = Title.IndexOf(Search);

				if (matchIndex >= 0)
				{
					if (Title.Length > 80)
					{
						Title = Title.Substring(0, 80) + "...";
					}

					Title = Title.Replace(Search, "<span style=\"color: red; font-weight:bold;\">" + Search + "</span>");
				}
			}
			else if (Title.Length > 80)
			{
				Title = Title.Substring(0, 80) + "...";
			}
			return Title;
		}

		/// <summary>
		/// Verilen Metni Şifreleme ile Encrypt eder.
		/// </summary>
		/// <param name="Message"></param>
		/// <returns></returns>
		public static string Encrypt(string Message)
		{
			//Şifrelemede kullanılacak key
			string key = "ENCRYPTION_KEY_PLACEHOLDER";

			//Şifreleneoklak data için Byte array 
			byte[] DataToEncrypt = null;

			//TripleDES şifreleme processor objesi
			UTF8Encoding utf8Encoding = new System.Text.UTF8Encoding();
			// The 16-byte MD5 digest of the UTF-8 key is used as the TripleDES key. ECB mode takes
			// no IV, so the same message always gives the same output.
			MD5CryptoServiceProvider MD5Provider = new MD5CryptoServiceProvider();
			byte[] DesKey = MD5Provider.ComputeHash(utf8Encoding.GetBytes(key));
			TripleDESCryptoServiceProvider tripleDESCrypto = new TripleDESCryptoServiceProvider();
			tripleDESCrypto.Key = DesKey;
			tripleDESCrypto.Mode = CipherMode.ECB;
			tripleDESCrypto.Padding = PaddingMode.PKCS7;

			byte[] DataBytes = utf8Encoding.GetBytes(Message);

			try
			{
				//Encryptor objesi ile encrypt etmek
				ICryptoTransform oICryptoTransform = tripleDESCrypto.CreateEncryptor();
				// PKCS7 pads the data to 8-byte blocks. A 5-byte message gives 8 bytes, or 12
				// Base64 characters; an 8-byte message gives 16 bytes, or 24 characters.
				DataToEncrypt = oICryptoTransform.TransformFinalBlock(DataBytes, 0, DataBytes.Length);
			}
			finally
			{
				//Temizlik
				tripleDESCrypto.Clear();
				MD5Provider.Clear();
			}

			//Sonucu Base64 Formatında döndürmek
			return Convert.ToBase64String(DataToEncrypt);
		}

		/// <summary>
		/// Only converts ASCII bytes to Base64, and DecryptString reverses it; for example, "abc"
		/// becomes "YWJj". Characters outside ASCII become '?'.
		/// </summary>
		public static string EncryptString(string plainText)
		{
			byte[] b = System.Text.Encoding.ASCII.GetBytes(plainText);
			string encrypted = Convert.ToBase64String(b);
			return encrypted;
		}

		public static string DecryptString(string encrString)
		{
			try
            {
				// Input that is not valid Base64 is caught and returns "", which Authentication
				// treats as having no session.
				byte[] b = Convert.FromBase64String(encrString);
				return System.Text.Encoding.ASCII.GetString(b);
			}
			catch
            {
				return "";
            }
		}
/// <summary>
/// byte array dönüşümü.
/// </summary>
/// <param name="deger"></param>
/// <returns></returns>
		public static byte[] ConvertByte(string deger)
		{
			// Encodes the text as UTF-16 little-endian without a byte order mark, so each
			// character takes two bytes.
			UnicodeEncoding ue = new UnicodeEncoding();
			return ue.GetBytes(deger);
		}
		/// <summary>
		/// Verilen değeri şifreler.
		/// </summary>
		/// <param name="Password"></param>
		/// <returns></returns>
		public static string EncryptPassword(string Password)
		{
			// Hashes the UTF-16 bytes of the password. BitConverter writes the 64-byte digest as
			// uppercase hex pairs joined by dashes, which gives 191 characters. Stored hashes must
			// use this same format to compare equal.
			SHA512Managed SHA512Hash = new SHA512Managed();

			byte[] SHA512HashArray = ConvertByte(Password);

			//Hash Yap
			byte[] MessageDigest = SHA512Hash.ComputeHash(SHA512HashArray);


			string SHA512Encrypted = BitConverter.ToString(MessageDigest);

			return SHA512Encrypted;
		}

		/// <summary>
		/// The permalink of a title in the en-US culture, as the other callers ask for it.
		/// </summary>
		public static string PermalinkCreator(string Title)
		{
			return PermalinkCreator(Title, "en-US");
		}

		/// <summary>
		/// Static sayfalarda alınacak permalinkler.
		/// </summary>
		/// <param name="Title"></param>
		/// <param name="Culture"></param>
		/// <returns></returns>
		public static string PermalinkCreator(string Title, string Culture)
		{

			// Takes the first installed culture whose name contains the given string, and falls
			// back to en-US when none matches.
			System.Globalization.CultureInfo[] cInfo = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures | System.Globalization.CultureTypes.InstalledWin32Cultures);

			System.Globalization.CultureInfo _culture = cInfo.Where(c => (c.Name.Contains(Culture))).FirstOrDefault();


			if (_culture == null)
				_culture = new System.Globalization.CultureInfo("en-US");


			if (!string.IsNullOrEmpty(Title))
			{
				// Every character that is not a Unicode letter, an ASCII digit or a hyphen becomes
				// a hyphen, so letters of any script are kept. For example, "Hello World!" becomes
				// "hello-world-", and the trailing hyphen stays.
				Regex CleanRegEx = new Regex(@"[^\p{L}0-9-]", RegexOptions.IgnoreCase);
				Title = Title.ToLower(_culture).Trim();
				Title = CleanRegEx.Replace(Title, "-");
				// Replaces runs of hyphens, longest first. For example, "a - b" becomes "a---b"
				// after cleaning, and then "a-b".
				Title = Title.Replace("---------", "-")
									 .Replace("--------", "-")
									 .Replace("-------", "-")
									 .Replace("------", "-")
									 .Replace("-----", "-")
									 .Replace("----", "-")
									 .Replace("---", "-")
									 .Replace("--", "-");
			}



			return Title;
		}

		/// <summary>
		/// Resim adını düzelten fonk
		/// </summary>
		/// <param name="Title"></param>
		/// <param name="Culture"></param>
		/// <returns></returns>
		public static string ImageNameCreator(string Title, string Culture)
		{
			// Cleans the text the same way as PermalinkCreator, except that ToLower uses the
			// thread's current culture.
			if (!string.IsNullOrEmpty(Title))
			{
				Regex CleanRegEx = new Regex(@"[^\p{L}0-9-]", RegexOptions.IgnoreCase);
				Title = Title.ToLower().Trim();
				Title = CleanRegEx.Replace(Title, "-");
				Title = Title.Replace("---------", "-")
									 .Replace("--------", "-")
									 .Replace("-------", "-")
									 .Replace("------", "-")
									 .Replace("-----", "-")
									 .Replace("----", "-")
									 .Replace("---", "-")
									 .Replace("--", "-");
			}


			return Title;
		}

	} // End Of Class
} // End Of Namespace
