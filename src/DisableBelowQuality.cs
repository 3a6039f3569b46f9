/*
 * Shows or hides its game object by QualityManager.HasLevel(minLevel), checking on enable and
 * again on each QualityChanged event.
 */
using UnityEngine;

namespace Zalvevex
{
public class DisableBelowQuality : MonoBehaviour
{
    public QualityManager.QualityLevel minLevel;

    public void OnEnable()
    {
        this.gameObject.SetActive(QualityManager.HasLevel(minLevel));
        // Removing before adding avoids a duplicate handler on re-enable. Only OnDestroy
        // unsubscribes, so a hidden object still hears quality changes and can turn itself back
        // on.
        QualityManager.QualityChanged -= QualityManager_QualityChanged;
        QualityManager.QualityChanged += QualityManager_QualityChanged;
    }

    void OnDestroy()
    {
        QualityManager.QualityChanged -= QualityManager_QualityChanged;
    }

    void QualityManager_QualityChanged(QualityManager.QualityLevel newLevel)
    {
        this.gameObject.SetActive(QualityManager.HasLevel(minLevel));
    }
}
}
