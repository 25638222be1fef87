/*
 * The init scene's loading: StartLoading/EndLoading bracket the local file loads of
 * InitSceneController, and OnLoadComplete fires when EndLoading completes.
 */
public class ClientInitLoading : BaseSceneLoading
{
    public event System.Action OnLoadComplete;

    protected override void LoadSceneCompleted()
    {
        base.LoadSceneCompleted();
        if (OnLoadComplete != null)
        {
            OnLoadComplete();
        }
    }
}
