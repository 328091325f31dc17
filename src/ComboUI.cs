/*
 * Serializable holder of the UI references for the normal and star combo displays, plus the pixel
 * widths for coin and score digits.
 */
using UnityEngine;


[System.Serializable]
public class ComboUI {

    //Normal combo
    public GameObject rlNormalContent;
    
    
    
    //Star combo
    public GameObject rlStarContent;
    public int coinNumWidth = 45;
    public int scoreNumWidth = 55;
    
    public Transform traLine1NumContainer;
    public Transform tranLine2NumContainer;
    public Transform tranStarComboNumContainer;
    public Transform tranStarCoinNumContainer;

    public UISprite spLogo;

    public UISprite spRewardLogo;
}
