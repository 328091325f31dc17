/*
 * Fills a fixed list of icon slots with the config's items in order, each with its sprite and
 * count. It sets the description and hides every slot left over.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemForProps : MonoBehaviour
{
    public List<ItemLogoInfo> props;

    public UILabel labDesc;

    public float height = 100f;
    public float startY = -276f;
    public float fixY = 50f;
    PropPageConfig config;
    public void Bind(PropPageConfig config)
    {
        this.config = config;

        int length = config.items.Count;

        labDesc.text = config.desc;

        Item item;
        ItemLogoInfo logo;
        int i = 0;
        // i carries over into the second loop, so hiding starts right after the last filled slot;
        // 2 items and 4 slots show slots 0–1 and hide 2–3. props needs at least as many entries as
        // there are items.
        for (; i < length; i++)
        {
            item = config.items[i];
            logo = props[i];

            logo.rlContent.SetActive(true);
            logo.spLogo.spriteName = item.spriteName;
            logo.labNum.text = item.Count.ToString();
        }

        length = props.Count;
        for (; i < length; i++)
        {
            logo = props[i];
            logo.rlContent.SetActive(false);
        }
    }
}
