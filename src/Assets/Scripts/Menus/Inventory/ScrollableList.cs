using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityScript.Lang;

[Serializable]
public class ScrollableList : MonoBehaviour
{
    public GameObject itemPrefab;

    public int itemCount;

    public int columnCount;

    public List<GameObject> frames;
    public ScrollableList()
    {
        this.itemCount = 10;
        this.columnCount = 1;
    }

    public virtual void Awake()
    {
        RecreateList();
    }

    public virtual void RecreateList()
    {
        // This also resets frames, so frames only holds the items built by this call.
        DeleteAllChildren();

        
        RectTransform rowRectTransform = (RectTransform)itemPrefab.GetComponent(typeof(RectTransform));
        RectTransform containerRectTransform = (RectTransform)gameObject.GetComponent(typeof(RectTransform));

        // columnCount must be positive. Example: a 400 wide container with 2 columns gives width
        // 200. A 100x50 prefab then gets modifier 2 and row height 100.
        var width = containerRectTransform.rect.width/ columnCount;
        float widthModifier = width / rowRectTransform.rect.width;
        float height = rowRectTransform.rect.height * widthModifier;
        
        // Rounds up, so 10 items in 3 columns give 4 rows.
        int rowCount = itemCount / columnCount;
        if (itemCount % columnCount > 0)
            rowCount += 1;

        // The container's height is set to rowCount * height, centred on its anchors.
        float scrollHeight = height * rowCount;
        // adjust the height of the list area
        // -scrollHeight/2  the position of the bottom edge.
        // Move in the offset values same amount on both sides
        // to get the height that we want
        containerRectTransform.offsetMin = new Vector2(containerRectTransform.offsetMin.x, -scrollHeight/2);
        containerRectTransform.offsetMax = new Vector2(containerRectTransform.offsetMax.x, scrollHeight/2);



        // x is the 1-based row number and goes up at the first item of each row. So row 1's bottom
        // edge sits one height below the container top.
        int x = 0;
        for (int i=0; i<itemCount; i++)
        {
            if (i % columnCount == 0)
                x++;

            // Each item takes the computed width and height, whatever the prefab's own size is.
            GameObject itemObject = (GameObject)GameObject.Instantiate(itemPrefab);

            itemObject.name = gameObject.name + " item at (" + i + "," + x + ")";
            itemObject.transform.SetParent(gameObject.transform, false);

            RectTransform rectTransform = (RectTransform)itemObject.GetComponent(typeof(RectTransform));
            rectTransform.localScale = new Vector3(1f, 1f, 1f);

            // Place each element's bottom-left corner within the ScrollableList dimensions.
            float x_position = -containerRectTransform.rect.width / 2 + width * (i % columnCount);
            float y_position = containerRectTransform.rect.height / 2 - height * x;
            rectTransform.offsetMin = new Vector2(x_position, y_position);

            // bottom edge + the height so we get an element with
            // our new offset height
            x_position = rectTransform.offsetMin.x + width;
            y_position = rectTransform.offsetMin.y + height;
            rectTransform.offsetMax = new Vector2(x_position, y_position);

            // Since we've moved it to the correct place,
            // set the z value correctly for the View to appear in the right place
            rectTransform.localPosition = new Vector3(
                rectTransform.localPosition.x,
                rectTransform.localPosition.y,
                0);


            frames.Add(itemObject);
        }


    }

    public virtual List<GameObject> GetFrames()
    {
        return frames;
    }

    public virtual void DeleteAllChildren()
    {
        var children = new List<GameObject>();
        foreach (Transform child in transform)
        {
            children.Add(child.gameObject);
        }
        
        // Destroy is deferred to the end of the frame, so old children stay under transform until
        // then.
        foreach (var child in children)
        {
            Destroy(child);
        }

        frames = new List<GameObject>();
    }
}
