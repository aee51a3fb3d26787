namespace Siemens.Automation.MicroFrame
{
	public delegate void MicroNotificationHandler(MicroNotificationType notificationType, IMicroDataChanges dataChanges);

	/// <summary>
	/// Members after None are numbered implicitly: Write = 1, UpdateBL = 2, Read = 3. Inserting a
	/// member shifts later values.
	/// </summary>
	public enum MicroNotificationType
	{
		None	=	0,

		Write,

		UpdateBL,

		Read,

		// The names the 044 callers use for the notification after a write.
		Change = Write,

		DataChanges = Write,
	}
}
