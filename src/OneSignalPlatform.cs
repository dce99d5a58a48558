/*
 * Defines one platform contract for push-notification calls; every member returns void, so GetTags
 * and IdsAvailable hand nothing back directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface OneSignalPlatform
{
    void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);
    void RegisterForPushNotifications();
    void SendTag(string tagName, string tagValue);
    /// <summary>
    /// Sends a whole map of tag names to values in one call.
    /// </summary>
    void SendTags(IDictionary<string, string> tags);
    void GetTags();
    void DeleteTag(string key);
    void DeleteTags(IList<string> keys);
    void IdsAvailable();

    void SetSubscription(bool enable);

    void PostNotification(Dictionary<string, object> data);
    
    void SyncHashedEmail(string email);

    void PromptLocation();
}
