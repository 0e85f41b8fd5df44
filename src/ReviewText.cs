/*
 * Each time the object is enabled, sets the assigned Text to a store-specific review message
 * chosen from Constants.MarketPlace.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
public class ReviewText : MonoBehaviour
{
    public Text txtReviewText;
    private string reviewTextGoogle = "Please Visit Google Play Store to Review";
    private string reviewTextiOS = "Please Visit App Store to Review";
    private string reviewTextAmazon = "Please Visit Amazon Appstore to Review";
    void OnEnable()
    {
        // txtReviewText is the Inspector reference, separate from the required Text component; if
        // it is unset, nothing changes.
        if (txtReviewText != null)
        {
            // Only "google" and "amazon" are matched. For any other value, the text keeps whatever
            // it already shows.
            if (Constants.MarketPlace == "google")
            {
                txtReviewText.text = reviewTextGoogle;
            }
            else if (Constants.MarketPlace == "amazon")
            {
                txtReviewText.text = reviewTextAmazon;
            }

        }
    }
}
