/*
 * Fills one wheel slice's UI from the FortuneWheelManager singleton: SetValues takes a slice
 * number and copies that entry's background, reward category and amount. It then looks up the
 * category's icon, shows it, and writes it back into the manager's slice entry, where Stopper
 * later reads it for the header.
 */
using UnityEngine;
using UnityEngine.UI;

public class PieceObject : MonoBehaviour
{
    public Image backgroundImage;
    public Image rewardIcon;
    public Text rewardAmount;

    public FortuneWheelManager.RewardEnum rewardCategory;
    public int index;
    public void SetValues(int pieceNo)
    {

        index = pieceNo;
       
            // With custom backgrounds the tint is reset to white so the sprite shows in its own
            // colours; the sprite comes from CustomBackgrounds by the same slice number.
            if (FortuneWheelManager.ins.useCustomBackgrounds == true)
            {
            backgroundImage.color = Color.white;
            backgroundImage.sprite = FortuneWheelManager.ins.CustomBackgrounds[pieceNo];
            }
            else
            {
            backgroundImage.color = FortuneWheelManager.ins.PiecesOfWheel[pieceNo].backgroundColor;
            backgroundImage.sprite = FortuneWheelManager.ins.PiecesOfWheel[pieceNo].backgroundSprite;
        }

        rewardCategory = FortuneWheelManager.ins.PiecesOfWheel[pieceNo].rewardCategory;
        rewardAmount.text = FortuneWheelManager.ins.PiecesOfWheel[pieceNo].rewardAmount.ToString();
        // Every icon entry is checked and the last matching category wins; with no match the icon
        // keeps its previous sprite and the slice entry's icon is left unchanged.
        for (int i = 0; i < FortuneWheelManager.ins.categoryIcons.Length; i++)
        {
            if (rewardCategory == FortuneWheelManager.ins.categoryIcons[i].category)
			    {
                rewardIcon.sprite = FortuneWheelManager.ins.categoryIcons[i].rewardIcon;
                FortuneWheelManager.ins.PiecesOfWheel[pieceNo].rewardIcon = FortuneWheelManager.ins.categoryIcons[i].rewardIcon;
			    }
        }
        
        // Slices 0 and 1 hide both the amount text and the icon.
        if (pieceNo == 1)
            {

            rewardAmount.gameObject.SetActive(false);
            rewardIcon.gameObject.SetActive(false);
        }
        if (pieceNo == 0)
        {
            rewardAmount.gameObject.SetActive(false);
            rewardIcon.gameObject.SetActive(false);
        }

    }



}
