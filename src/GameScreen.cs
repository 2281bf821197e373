/// <summary>
/// Names of screen objects, compared with ScreenManager.CurrentScreen and ScreenInfo names; the
/// fields are static and writable, so changing one alters every comparison that uses it, including
/// the Escape-key exclusions.
/// </summary>
public class GameScreen {
	public static string Splash = "SplashPanel";
	public static string Exit = "ExitPanel";
	public static string MainMenu = "MainMenuPanel";
	public static string Mode = "ModePanel";
	public static string Story = "StoryPanel";
	public static string Loading = "LoadingPanel";
	public static string GamePlay = "GamePlay";
	public static string Hud = "HudPanel";
	public static string Paused = "PausedPanel";
	public static string GameOver = "GameOverPanel";
	public static string Completed = "GameCompletedPanel";
	public static string CommingSoon = "CommingSoonPanel";
	public static string Setting = "SettingPanel";
	public static string Help = "HelpPanel";
	public static string About = "AboutPanel";
}
