/// <summary>
/// A dialog with only the show and hide behavior of BaseDlg.
/// </summary>
public class RankDlg : BaseDlg {
}
