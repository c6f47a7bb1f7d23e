using System.ComponentModel;

namespace Pelteza.Cryptography
{
#region CmsRestoreParameters class
/// <summary>
/// Класс описывает параметры восстановления сообщения из CMS
/// </summary>
public class CmsRestoreParameters
{
	/// <summary>
	/// Defaults to true, so a new instance restores the source content unless a caller turns it
	/// off.
	/// </summary>
	private bool _restoreSource = true;

	/// <summary>
	/// Восстановление исходного содержимого CMS--сообщения в нормальном режиме.
	/// </summary>
	[Description("Restoring source Cms content"), Category("Mode")]
	public bool RestoreSource
	{
		get{return _restoreSource;}
		set{_restoreSource = value;}
	}
}
#endregion

}
