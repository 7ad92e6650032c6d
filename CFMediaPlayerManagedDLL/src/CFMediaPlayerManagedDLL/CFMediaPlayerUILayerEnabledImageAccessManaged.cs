namespace CFMediaPlayerManagedDLL
{
	public class CFMediaPlayerUILayerEnabledImageAccessManaged
	{
		public CFMediaPlayerUILayerEnabledImageAccessManaged ()
		{}

		/// <summary>
		/// These static callbacks are shared by every instance of this class.
		/// </summary>
		private static CFMediaPlayer_ImagePropertiesQuery_ProcedureDelegate imgPropertiesQueryDelegate = null;
		private static CFMediaPlayer_ImageLoadPixelData_ProcedureDelegate imgLoadPixelDataDelegate = null;

	}

}
