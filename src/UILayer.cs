/// <summary>
/// The layers that UIManager shows windows on, from the bottom up. Each names a child of the layer
/// container (UIExport_UILayerByName), and the order here is their order on screen.
/// </summary>
public enum UILayer
{
    Bottom,
    MainUI,
    HUD,
    HUD1,
    Popup,
    Notice,
    Guide,
    Loading,
    God
}
