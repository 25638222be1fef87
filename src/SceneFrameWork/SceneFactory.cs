/*
 * Keeps the current and previous scene controllers in static fields. Create disposes the current
 * controller, keeps it as the previous one and installs a new instance. CreatePrevious disposes
 * the current controller, swaps the two and calls Reload on the restored one, so repeated calls
 * toggle between them.
 */
namespace SceneFrameWork {
    public class SceneFactory {
        private static SceneController m_CurScene;
        private static SceneController m_PreviousScene;
        
        public static SceneController GetCurrentScene() {
            return m_CurScene;
        }

        public static T Create<T>() where T : SceneController, new(){
            if (null != m_CurScene)
            {
                m_PreviousScene = m_CurScene;
                m_CurScene.Dispose();
            }
            m_CurScene = new T();
            return (T)m_CurScene;
        }

        public static void CreatePrevious()
        {
            m_CurScene.Dispose();
            var m_scene = m_CurScene;
            m_CurScene = m_PreviousScene;
            m_PreviousScene = m_scene;
            m_CurScene.Reload();
        }
    }
}
