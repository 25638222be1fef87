/*
 * Scene switching as SceneWrapper forwards it: open the scene of a type, and open the first scene
 * once the init scene has finished.
 */
public interface ISceneManager
{
    void LoadScene(eSceneType type);

    void LoadNextSceneAfterInit();
}
