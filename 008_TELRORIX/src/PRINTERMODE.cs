/*
 * Internal printer modes: USB is 0, NET_WORK is 1 and OTHER is 2.
 */
namespace TELRORIX
{
    internal enum PRINTERMODE
    {
        USB = 0,
        NET_WORK,
        OTHER
    }
}
