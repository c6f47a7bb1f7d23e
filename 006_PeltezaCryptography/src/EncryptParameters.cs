using System;
using System.ComponentModel;
using System.Security.Cryptography;

using Pelteza.Helper;

namespace Pelteza.Cryptography
{
#region EncryptParameters Class
/// <summary>
/// Класс описывает параметры шифрования сообщения
/// </summary>
public class EncryptParameters
{
	// Поставщик симметричного ключа
	private SymmetricAlgorithm	_provider;
	// Алгоритм шифрования. На данный момент только облочный алгоритм Рижндаела
	private AlgorithmList.Symmetric	_algoritm;
	// Флаг, разрешающий ведение лога
	private bool			_log;
	// Формат выходной строки. По умолчанию строка в Base64
	private Mode.OUTPUTFORMAT 	_format;
	// Количество символов в разделяемой строке. По умолчанию - 64 символа
	private int			_symbols = 64;

	/// <summary>
	/// Every new instance gets a Rijndael provider in CBC mode with PKCS7 padding, or the
	/// constructor throws.
	/// </summary>
	public	EncryptParameters()
	{
		// _algoritm is never assigned before this switch, so it holds the enum's zero value;
		// construction succeeds only if that value is Rijndael.
		switch(_algoritm)
		{
			case AlgorithmList.Symmetric.RIJNDAEL: 	
				_provider = new RijndaelManaged();
				_provider.Mode = CipherMode.CBC;
				// With 16-byte blocks, PKCS7 always adds 1 to 16 bytes. For example, 20 plaintext
				// bytes become 32 and 32 become 48.
				_provider.Padding = PaddingMode.PKCS7;
				break;
			default: 	
				throw new Exception(Resource.ERROR_ENCRYPT_ALG_NOT_SUPPORTED);
		}
	}
	/// <summary>
	/// Поставщик симметричного ключа RijndaelManaged (рекомендуется)
	/// </summary>
	[Description("Provider for encryption-decryption"), Category("Mode")]
	public SymmetricAlgorithm Provider
	{
		get{return _provider;}
		// A provider set here is used as given; the constructor's mode and padding are not applied
		// to it.
		set{_provider = value;}
	}
	/// <summary>
	/// Флаг на ведение лога
	/// </summary>
	[Description("Send log messages"), Category("Common")]
	public bool Log
	{
		get{return _log;}
		set{_log = value;}
	}

	/// <summary>
	/// Количество символов в разделяемой строке. По умолчанию - 64 символа
	/// </summary>
	[Description("Symbols count in sustring for splitting"), Category("Common")]
	public int Symbols
	{
		get{return _symbols;}
		set{_symbols = value;}
	}
	/// <summary>
	/// Формат выходной строки. По умолчанию, строка в формате Base64.
	/// </summary>
	[Description("String format"), Category("Common")]
	public Mode.OUTPUTFORMAT Format
	{
		get{return _format;}
		set{_format = value;}
	}
}
#endregion
}
