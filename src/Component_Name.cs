/*
 * Names of the dynamic component prefabs (uiresources/component/NAME) that panels fill lists with.
 */
public class Component_Name
{
    public const string Home_Stage = "Home_Stage";
    public const string Home_Music = "Home_Music";
}
