/// <summary>
/// Outcomes a dialog can report, from yes/no through rating choices.
/// </summary>
public enum AndroidDialogResult
{
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED,
    CLOSED
}
