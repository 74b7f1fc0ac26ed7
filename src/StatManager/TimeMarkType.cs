/*
 * Timing mark identifiers with explicit, widely spaced values rather than a sequence.
 */
namespace StatManager
{
	public enum TimeMarkType
	{
		TMT_TOTAL_FRAME_TIME = 10000000,
		TMT_MAINLOOP = 11000000,
		TMT_SCRIPT = 12000000,
		TMT_GAMENET = 13000000,
		TMT_SCENEMODEL_LOAD = 800000000,
		TMT_LUA_MODULE_UPDATE = 90000000
	}
}
