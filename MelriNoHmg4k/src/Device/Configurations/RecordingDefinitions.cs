namespace MelriNo.Hmg4k.Device.Configurations
{
	public static class RecordingDefinitions
	{
		// 10 ms Buckets = 1s/0.01s = 100 pro s
		// * 60 sekunden = 6000 pro Min.
		// * 60 Min. = 360.000 pro Stunde
		// * 24 Stunden = 8.640.000 pro Tag.
		// 360.000 / 8.640.000 = 4%.
		// 360.000 / 8.000.000 = 4,5%
		public const int MaxTotalValueCount = 8_000_000;
		public const int MaxChannelCount = 100;
		public const int CommonMetaDataStringLength = 32767;

		public const int MinRecordCount = 500;

		// BaseRecordingFormat
		public const int MinRecordingFormatVersion = 510;

		// Initialversion
		public const int MaxRecordingFormatVersion = 510;

		public const int MaxFavoriteCount = 5;
		public const int TicksPerSecond = 10000;
		public const int MaxVisibleChannelsAt100MircoSeconds = 10;
	}
}
