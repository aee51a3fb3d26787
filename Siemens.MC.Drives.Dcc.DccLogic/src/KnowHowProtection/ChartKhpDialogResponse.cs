/*
 * Holds the outcome of a chart know-how-protection dialog: the chosen result, two password
 * property adapters and, optionally, raw password bytes.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
internal class ChartKhpDialogResponse
{
private readonly byte[] m_PasswordBytes;

public ChartKhpDialogResult Result { get; set; }


public IPropertyAdapter PasswordPropertyAdapter { get; set; }


public IPropertyAdapter NewPasswordPropertyAdapter { get; set; }


public ChartKhpDialogResponse()
{
}


public ChartKhpDialogResponse(byte[] passwordBytes)
{
m_PasswordBytes = passwordBytes;
}


public byte[] GetPasswordBytes()
{
// Returns a copy, so callers cannot change the stored bytes.
return (byte[])m_PasswordBytes.Clone();
}
}
}
