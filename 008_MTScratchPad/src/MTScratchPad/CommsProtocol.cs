/*
 * The protocol values this program sends, as the Bratetor.SolriTro protocol has them
 * (MsgCode.SET_CONFIG_PARAM_VALUE, ConfigParamIds.CONFIG_PARAM_ID__TOUCH_DATA_INTERVAL_TIMER_MS).
 */
namespace CommsProtocol
{
    public enum MessageCode : byte
    {
        SET_CONFIG_PARAM = 77
    }

    public enum ConfigParam : byte
    {
        TOUCH_DATA_INTERVAL_TIMER_MS = 45
    }

    public enum ProductId
    {
        NULL = 0
    }
}
