/// <summary> A UI manager that a game mode's UI can own, one per game mode. </summary>
public class NonStaticUIManager
{
}
