/*
 * Drifts each child cloud across the view without end. Each pass picks a random sprite, side,
 * height and duration, waits, slides the cloud to the far side with LeanTween, and then starts
 * over from the completion callback. imageType chooses between UI Image and SpriteRenderer sprites
 * and between their travel ranges.
 */
using UnityEngine;
using UnityEngine.UI;


public class TSCloudScript : MonoBehaviour
{
    public ImageType imageType;
    public Sprite[] cloudTypes;
    public float[] positions;

    void Start() {
        for (int i = 0; i < transform.childCount; i++) {
            TweenCloud(transform.GetChild(i));
        }
    }

    void TweenCloud(Transform cloud) {
        SetSprite(cloud);
        float time = Random.Range(20f, 60f);
        int direction = GetDirection();
        // Start and end are mirrored by direction: with direction -1, an Image cloud starts at x
        // 1000 and moves to -1000. positions and cloudTypes must each hold at least one entry.
        cloud.localPosition = new Vector3(GetStartPos() * direction, positions[Random.Range(0, positions.Length)], cloud.localPosition.z);
        float delay = Random.Range(1f,10f);
        LeanTween.delayedCall(delay, () => {
            LeanTween.moveLocalX(cloud.gameObject, GetEndPos() * direction, time).setOnComplete(() => {
                TweenCloud(cloud);
            });
        });
    }

    int GetDirection() {
        // The integer Range excludes its upper bound, so this is 0 or 1, giving an even chance of
        // either direction.
        int direction = Random.Range(0, 2);
        return direction == 0 ? 1 : -1;
    }

    void SetSprite(Transform cloud) {
        switch (imageType)
        {
            case ImageType.Image:
                cloud.GetComponent<Image>().sprite = cloudTypes[Random.Range(0, cloudTypes.Length)];
                break;
            case ImageType.SpriteRenderer:
                cloud.GetComponent<SpriteRenderer>().sprite = cloudTypes[Random.Range(0, cloudTypes.Length)];
                break;
        }
    }

    int GetStartPos() {
        int pos = 0;
        switch (imageType)
        {
            case ImageType.Image:
                pos = -1000;
                break;
            case ImageType.SpriteRenderer:
                pos = -45;
                break;
        }
        return pos;
    }

    int GetEndPos() {
        int pos = 0;
        switch (imageType)
        {
            case ImageType.Image:
                pos = 1000;
                break;
            case ImageType.SpriteRenderer:
                pos = 45;
                break;
        }
        return pos;
    }
}

public enum ImageType {
    Image,
    SpriteRenderer
}
