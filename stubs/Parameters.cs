// Stand-ins for the terminal COM server's init and logon parameter objects, which no caller reads.
namespace jalnoZa.Stubs
{
    public sealed class InitParam : gardavanZVTTerminalInitParam
    {
    }

    public sealed class LogonParam : gardavanZVTTerminalLogonParam
    {
    }
}
