/// <summary>The game's rich-text label (text with inline sprites); ObjectCommon finds it by name and windows pass it to Lua.</summary>
public class UIRichlabel : UIWidget
{
}
