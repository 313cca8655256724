/*
 * Names each packet kind as an enum value. The numbers are implicit and follow declaration order,
 * so inserting or reordering members changes every later value.
 */
namespace DalleVel
{
    public enum PacketType
    {
        /// <summary>
        /// As the first member, NotKnown is 0, so any unset or default PacketType reads as
        /// NotKnown.
        /// </summary>
        NotKnown,

        APConnect,
        APAck,
        APReject,

        ProfileConnect,
        ProfileAck,
        ProfileReject,

        NetworkStatus,
        NetworkResponse,

        InitiateChat,
        ChatAck,
        ChatReject,
        ChatData,

        InitiateVOIP,
        VOIPRinging,
        VOIPBusy,
        VOIPTimeout,
        VOIPAccept,
        VOIPReject,
        VOIPHangup,
        VOIPHold,
        VOIPUnHold,

        RequestFile,
        FileAck,
        FileReject,
        FileData,

        WebRequest,
        WebResponse
    }
}
