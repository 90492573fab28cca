using System;
using System.Reflection;
using FairyGUI;
using Xunit;

[Collection("UI")]
public class ViewTests
{
    // Each view that a binder reached from a window binds on, made as the game makes it: every bound field
    // (nested binders included) must be found.
    [Theory]
    [InlineData("Base", "UILayer", typeof(UIExport_UILayerByName))]
    [InlineData("Base", "CommonWindow", typeof(UIExport_CommonWindowByName))]
    [InlineData("Main", "MainWindow", typeof(UIExport_MainWindowByName))]
    [InlineData("Main", "OverWindow", typeof(UIExport_OverWindowByName))]
    [InlineData("Main", "BuffItem", typeof(UIExport_BuffItemByName))]
    [InlineData("Main", "DebugItem", typeof(UIExport_DebugItemByName))]
    [InlineData("Battle", "GameEndWindow", typeof(UIExport_GameEndWindowByName))]
    [InlineData("Battle", "WeaponUnlockWindow", typeof(UIExport_WeaponUnlockWindowByName))]
    [InlineData("Setting", "SettingWindow", typeof(UIExport_SettingWindowByName))]
    [InlineData("Skin", "SkinWindow", typeof(UIExport_SkinWindowByName))]
    [InlineData("Slot", "SlotWindow", typeof(UIExport_SlotWindowByName))]
    [InlineData("Slot", "SlotItem", typeof(UIExport_SlotItemByName))]
    [InlineData("Fruit", "FruitWindow", typeof(UIExport_FruitWindowByName))]
    [InlineData("Fruit", "FruitItem", typeof(UIExport_FruitItemByName))]
    [InlineData("Fruit", "LightItem", typeof(UIExport_LightItemByName))]
    public void BinderBindsOnItsView(string package, string component, Type binder)
    {
        UIManager.Singleton.LoadPackage(package);
        GComponent view = UIManager.Singleton.CreateUIPage(package, component);
        AssertBound(Activator.CreateInstance(binder, view), package + "/" + component);
    }

    static void AssertBound(object binder, string path)
    {
        foreach (FieldInfo f in binder.GetType().GetFields())
        {
            object value = f.GetValue(binder);
            Assert.True(value != null, path + "." + f.Name + " is not bound");
            if (f.FieldType.Name.StartsWith("UIExport_"))
            {
                AssertBound(value, path + "." + f.Name);
            }
        }
    }
}
