/// <summary>
/// Shared constants: button object names matched by GalgameController, TachieModel appear types,
/// task behaviour codes written by the screenplay loaders and dispatched in TriggerTask, task
/// states, and the selection node ChooseOption tests. Values within a group must stay distinct,
/// because they serve as switch case labels.
/// </summary>
public class GalgameGlobal
{
	// BUTTON
	public const string BUTTON_NAME = "name";
	public const string BUTTON_CHAT = "conversation";
	public const string BUTTON_OPTION_1 = "option1";
	public const string BUTTON_OPTION_2 = "option2";
	public const string BUTTON_SKIP = "skip";

	// TRANSFORM
	public const int TRANSLATION_VERTICAL = 1;
	public const int TRANSLATION_HORIZONTAL = 2;
	public const int FADE_IN_OR_OUT = 3;

	// TASK BEHAVIOR
	public const int TASK_BHV_ENTER = 1;
	public const int TASK_BHV_CHAT = 2;
	public const int TASK_BHV_NAME = 3;
	public const int TASK_BHV_EXIT = 4;
	public const int TASK_BHV_OPTION = 5;
	public const int TASK_BHV_CG_SHOW = 6;
	public const int TASK_BHV_CG_HIDE = 7;
	public const int TASK_BHV_END = 8;

	// TASK STATE
	public const int TASK_STT_NOT_STARTED = 1;
	public const int TASK_STT_RUNNING = 2;
	public const int TASK_STT_FINISHED = 3;

	// PLOT
	public const int PLOT_CHOICE = 1;
}
