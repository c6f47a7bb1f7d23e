using System.ComponentModel;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Pelteza.Helper;

namespace Pelteza.Cryptography
{
#region XmlCreateParameters Class
/// <summary>
/// Класс, описывающий параметры подписи и/или шифрования XML-сообщения
/// </summary>
public class XmlCreateParameters
{
	// Режим тихого режима шифрования, то есть без предупреждающих сообщений (значение по умолчанию)
	private bool	_silent = true;
	// Режим добавления стандартного шаблона по умолчанию (значение по умолчанию)
	private bool	_isTypedXmlSec = true;
	// Режим добавления штампа времени по умолчанию (значение по умолчанию)
	private bool	_timestamp = true;
	// Наименование документа
	private string	_name = "";
	// Описание документа
	private string	_description = "";
	// Идентификатор симметричного алгоритма
	private int 	_encryptAlorithmID;
	// Идентификатор алгоритма цифровой подписи
	private int	_signAlorithmID;
	// Признак ЭЦП, которая получена из PFX-файла в формате PKCS#12 и требует пароля
	private bool	_signPfx;
	// Признак сертификата шифрования, который получен из PFX-файла в формате PKCS#12 и требует пароля
	private bool	_encrPfx;

	// Режим содержимого CMS-объектов. Данный префикс отвечает за то, что поле со старым CMS-объектом включает в себя старый CMS-объект.
	// По умолчанию, поле не включается.
	private bool	_isXmlSec;

	// Режим зашифрованного содержимого CMS-объектов. Данный префикс отвечает за то, что поле со старым CMS-объектом включает в себя зашифрованный 
	// текст старого CMS-объект. По умолчанию, поле не включается
	private bool	_isEncryptedXmlSec;

	// Из-за невозможности напрямую передавать управляемые переменные в виде аттрибутов статических атрибутов класса,
	// то приходится добавлять следующие строки.
	private X509Certificate2Collection _encryptCertificates = null;
	/// <summary>
	/// These three fields belong to each XmlCreateParameters instance: its signing certificate, its
	/// encryption certificate list and its include option.
	/// </summary>
	private X509Certificate2 _signCertificate = null;
	/// <summary>
	/// Holds an X509IncludeOption value as an int and defaults to EndCertOnly. The setter accepts
	/// any int without a range check.
	/// </summary>
	private int _includeOption = (int)X509IncludeOption.EndCertOnly;

	[Description("Использование тихого режима"), Category("Режимы")]
	public bool Silent
	{
		get{return _silent;}
		set{_silent = value;}
	}
	[Description("Признак включения штампа времени в XML документ"), Category("Режимы")]
	public bool Timestamp
	{
		get{return _timestamp;}
		set{_timestamp = value;}
	}
	/// <summary>
	/// Browsable(false) hides this property from a PropertyGrid, though code can still set it. It
	/// reads and writes _isXmlSec, which is off by default.
	/// </summary>
	[Description("Режим наличия XML документа в исходном сообщении (добавление ЭЦП)"), Category("Режимы"), Browsable(false)]
	public bool IsCMS
	{
		get{return _isXmlSec;}
		set{_isXmlSec = value;}
	}
	[Description("Режим зашифрованного XML документа в исходном сообщении"), Category("Режимы"), Browsable(false)]
	public bool IsEncryptedXmlSec
	{
		get{return _isEncryptedXmlSec;}
		set{_isEncryptedXmlSec = value;}
	}
	/// <summary>
	/// Данный режим включает описания упаковки документа XMLSec по умолчанию.
	/// <see cref="GlobalSettings"/>
	/// </summary>
	[Description("Признак использования шаблона XML документа по умолчанию"), Category("Режимы"), Browsable(false)]
	public bool IsTypedXmlSec
	{
		get{return _isTypedXmlSec;}
		set{_isTypedXmlSec = value;}
	}
	[Description("Режим включения сертификатов в документ XMLSec"), Category("Режимы")]
	public int IncludeOption
	{
		get{return _includeOption;}
		set{_includeOption = value;}
	}
	[Description("Использование сертификата ЭЦП из PFX файла (с паролем)"), Category("Режимы")]
	public bool SignPfx
	{
		get{return _signPfx;}
		set{_signPfx = value;}
	}
	[Description("Использование сертификата шифрования из PFX файла (с паролем)"), Category("Режимы")]
	public bool EncryptPfx
	{
		get{return _encrPfx;}
		set{_encrPfx = value;}
	}

	[Description("Идентификатор алгоритма шифрования"), Category("Алгоритмы")]
	public int EncryptAlorithmID
	{
		get{return _encryptAlorithmID;}
		set{_encryptAlorithmID = value;}
	}
	[Description("Идентификатор алгоритма ЭЦП"), Category("Алгоритмы")]
	public int SignAlorithmID
	{
		get{return _signAlorithmID;}
		set{_signAlorithmID = value;}
	}

	/// <summary>
	/// Name and Description start as empty strings rather than null, but their setters accept null.
	/// </summary>
	[Description("Наименование документа"), Category("Защищенные параметры")]
	public string Name
	{
		get{return _name;}
		set{_name = value;}
	}
	[Description("Описание документа"), Category("Защищенные параметры")]
	public string Description
	{
		get{return _description;}
		set{_description = value;}
	}
	[Description("Списки сертификатов зашифрования XMLSec"), Category("Сертификаты")]
	public X509Certificate2Collection EncryptCertificates
	{
		// Returns null until the collection is set.
		get{return _encryptCertificates;}
		set{_encryptCertificates = value;}
	}
	[Description("Списки сертификатов ЭЦП XMLSec"), Category("Сертификаты")]
	public X509Certificate2 SignCertificate
	{
		get{return _signCertificate;}
		set{_signCertificate = value;}
	}
}
#endregion

}
