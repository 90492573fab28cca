/*
 * Resolves the slot panel's background image, rowList, seven buttons and three count or time text
 * fields into typed fields when it is constructed.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using Lanverix;

public class UIExport_SlotScrollByName
{
    public GImage slotBgImage;
    public GList rowList;
    public GButton spinBtn;
    public GButton stopBtn;
    public GButton closeBtn;
    public GButton infoBtn;
    public GButton coinBtn;
    public GButton exchangeBtn;
    public GButton adSpinBtn;
    public GTextField remainCountTxt;
    public GTextField remainTimeTxt;
    public GTextField spinCountTxt;

    public GComponent root;

    /// <summary>
    /// A child of the wrong type leaves its field null without error, while a missing name throws
    /// here at the chained cast.
    /// </summary>
    public UIExport_SlotScrollByName(GComponent ui)
    {
        root = ui;
        slotBgImage = ui.GetChild("slotBgImage").asImage;
        // rowList is held as a plain GList; its row items are not wrapped in
        // UIExport_SlotColumnByName or UIExport_SlotItemByName here.
        rowList = ui.GetChild("rowList").asList;
        spinBtn = ui.GetChild("spinBtn").asButton;
        stopBtn = ui.GetChild("stopBtn").asButton;
        closeBtn = ui.GetChild("closeBtn").asButton;
        infoBtn = ui.GetChild("infoBtn").asButton;
        coinBtn = ui.GetChild("coinBtn").asButton;
        exchangeBtn = ui.GetChild("exchangeBtn").asButton;
        adSpinBtn = ui.GetChild("adSpinBtn").asButton;
        remainCountTxt = ui.GetChild("remainCountTxt").asTextField;
        remainTimeTxt = ui.GetChild("remainTimeTxt").asTextField;
        spinCountTxt = ui.GetChild("spinCountTxt").asTextField;
    }
}
