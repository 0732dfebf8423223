// The callable type UnityScript generated for c_GuiWindowController's tutorial callbacks.
public static class CompilerGenerated
{
	public delegate void rf();
}
