/*
 * Callback signature that receives an operation's result message.
 */
namespace RenvaTra.InCommon
{
    public delegate void OperationResultHandler(OperationResultMessage pMessage);
}
