/*
 * Maps each window and shared UI element to the FairyGUI package that holds it and the component
 * name inside that package. Windows such as WeaponUnlockWindow load the package, then pass comName
 * to UIManager to create, open or message the window.
 */
using UnityEngine;

/// <summary>
/// 窗口和通用元素的资源配置对象
/// </summary>
public class PackageComNamePair
{
    /// <summary>
    /// package names the FairyGUI package to load; comName names the component inside it and also
    /// serves as the window's identifier.
    /// </summary>
    public string package;
    public string comName;
}

/// <summary>
/// Each static field is shared across the app, and several entries share a package, e.g.
/// GameEndWindow and WeaponUnlockWindow both live in Battle.
/// </summary>
public class WinResConfig
{
    #region window
    public static PackageComNamePair MainWindow = new PackageComNamePair { package = "Main", comName = "MainWindow" };
    public static PackageComNamePair SkinWindow = new PackageComNamePair { package = "Skin", comName = "SkinWindow" };


    public static PackageComNamePair FruitWindow = new PackageComNamePair { package = "Fruit", comName = "FruitWindow" };

    /// <summary>
    /// These are items rather than windows, packaged with MainWindow in Main.
    /// </summary>
    public static PackageComNamePair GoldItem = new PackageComNamePair { package = "Main", comName = "GoldItem" };
    public static PackageComNamePair GreenCoinItem = new PackageComNamePair { package = "Main", comName = "GreenCoinItem" };

    public static PackageComNamePair OverWindow = new PackageComNamePair { package = "Main", comName = "OverWindow" };
    public static PackageComNamePair GameEndWindow = new PackageComNamePair { package = "Battle", comName = "GameEndWindow" };
    public static PackageComNamePair WeaponUnlockWindow = new PackageComNamePair { package = "Battle", comName = "WeaponUnlockWindow" };
    public static PackageComNamePair SplashWindow = new PackageComNamePair { package = "Splash", comName = "SplashWindow" };
    public static PackageComNamePair SelectModeWindow = new PackageComNamePair { package = "Base", comName = "SelectModeWindow" };
    public static PackageComNamePair SettingWindow = new PackageComNamePair { package = "Setting", comName = "SettingWindow" };

    public static PackageComNamePair SlotWindow = new PackageComNamePair { package = "Slot", comName = "SlotWindow" };

    public static PackageComNamePair CommonWindow = new PackageComNamePair { package = "Base", comName = "CommonWindow" };



    #endregion

}
