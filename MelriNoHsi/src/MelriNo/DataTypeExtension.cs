/*
 * Maps each channel data type to its width in bytes, so callers can size buffers or step through
 * packed values from a ChannelDataTypeEnum.
 */
namespace MelriNo
{
    public static class DataTypeExtension
    {
        #region Methods

        public static int Size(this ChannelDataTypeEnum dataType)
        {
            // Any value not handled by the switch keeps ret at 0, so callers get a size of zero
            // rather than an exception.
            int ret = 0;

            switch (dataType)
            {
                case ChannelDataTypeEnum.SByte:
                    ret = 1;
                    break;
                case ChannelDataTypeEnum.Int16:
                    ret = 2;
                    break;
                case ChannelDataTypeEnum.Int32:
                    ret = 4;
                    break;
                case ChannelDataTypeEnum.Int64:
                    ret = 8;
                    break;
                case ChannelDataTypeEnum.Single:
                    ret = 4;
                    break;
                case ChannelDataTypeEnum.Double:
                    ret = 8;
                    break;
            }

            return ret;
        }

        #endregion
    }
}
