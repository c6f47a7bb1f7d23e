namespace Pelteza.Cryptography
{
#region CoreLogHandler class
/// <summary>
/// Класс описывает лог-сообщение компоненты Core.
/// </summary>
public class CoreLogHandler
{
	/// <summary>
	/// Событие лог-сообщения Core
	/// </summary>
	public static event CoreLogEventHandler CoreLogMessage;

	/// <summary>
	/// Protected, so the class is used through its static members or a subclass.
	/// </summary>
	protected	CoreLogHandler()
	{
	}
	
	/// <summary>
	/// Функция отправляет сообщение в лог глобально
	/// </summary>
	/// <param name="message">Сообщение</param>
	public static void SendCoreLog(string message)
	{
		// Skips the call when nothing is subscribed. Handlers run on the caller's thread.
		if(CoreLogMessage!=null)
		{
			CoreLogMessage(message);
		}
	}

	/// <summary>
	/// Тип события лог-сообщения
	/// </summary>
	public delegate void CoreLogEventHandler(string Message);
}
#endregion

}
