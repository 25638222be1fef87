/*
 * Owns the windows that live across scenes: the switching mask (zooms over the screen between
 * scenes), the mini loading spinner and the network error window. Preload loads their panels at
 * start; a window whose panel has not arrived yet is skipped (a zoom then calls back at once).
 */
using System;

public class CWindowManager : Singleton<CWindowManager>
{
    private CSwitchingMediator m_Switching;
    private CMiniloadingMediator m_MiniLoading;
    private CNetworkErrorMediator m_NetworkError;

    public void Preload()
    {
        m_Switching = new CSwitchingMediator();
        m_MiniLoading = new CMiniloadingMediator();
        m_NetworkError = new CNetworkErrorMediator();

        m_Switching.PreloadUI();
        m_MiniLoading.PreloadUI();
        m_NetworkError.PreloadUI();
    }

    public void Dispose()
    {
        if (m_Switching != null) m_Switching.DestroyAll();
        if (m_MiniLoading != null) m_MiniLoading.DestroyAll();
        if (m_NetworkError != null) m_NetworkError.DestroyAll();
        m_Switching = null;
        m_MiniLoading = null;
        m_NetworkError = null;
    }

    // Shrinks the mask over the screen, then calls back (the caller changes scene there).
    public void SwitchingZoomIn(bool hide, Action callback)
    {
        if (!IsReady(m_Switching))
        {
            if (callback != null) callback();
            return;
        }
        m_Switching.ZoomIn(hide, callback);
    }

    // Opens the mask back up to show the screen.
    public void SwitchingZoomOut(bool hide)
    {
        if (IsReady(m_Switching))
        {
            m_Switching.ZoomOut(hide, null);
        }
    }

    public void ShowMiniLoading()
    {
        if (IsReady(m_MiniLoading))
        {
            m_MiniLoading.Open();
        }
    }

    public void HideMiniLoading()
    {
        if (m_MiniLoading != null && m_MiniLoading.IsOpen)
        {
            m_MiniLoading.Close();
        }
    }

    // Either button closes the window before its action runs (a refresh may show it again).
    public void ShowNetWorkError(Action refresh, Action exit)
    {
        if (!IsReady(m_NetworkError))
        {
            return;
        }
        m_NetworkError.SetCallback(() =>
        {
            HideNetWorkError();
            if (refresh != null) refresh();
        }, () =>
        {
            HideNetWorkError();
            if (exit != null) exit();
        });
        m_NetworkError.Open();
    }

    public void HideNetWorkError()
    {
        if (m_NetworkError != null && m_NetworkError.IsOpen)
        {
            m_NetworkError.Close();
        }
    }

    public bool IsShowNetworkError()
    {
        return m_NetworkError != null && m_NetworkError.IsOpen;
    }

    private static bool IsReady(BaseMediator mediator)
    {
        return mediator != null && mediator.bLoaded;
    }
}
