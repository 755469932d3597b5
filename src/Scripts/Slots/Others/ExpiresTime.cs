/*
 * Persists a timestamp and a randomly chosen promotion tier in PersistenceData to decide when the
 * launch promotion pops up. UpdateExpiresTime writes the stamp on first use, and rewrites it with
 * a freshly drawn tier once more than three hours have passed. NeedPopExpiresStore then answers
 * true while under ten minutes have passed since that stamp, so callers must update first.
 */
using UnityEngine;
using VeldaTix.Framework;

public class ExpiresTime
{

    public static string key_expires_time = "key_expires_time";
    public static string key_expires_store= "key_expires_store";

    /// <summary>
    /// Process-wide counter, not persisted; Mall reads it to show the launch promotion at most once
    /// per run.
    /// </summary>
    public static int showExpiresCount;

    public bool NeedPopExpiresStore()
    {
        if (!PersistenceData.HasKey(key_expires_time))
            return true;
        // Because Mall updates before checking, a stamp just written is about 0 seconds old. The
        // popup therefore shows on first launch and after each three-hour reset, then stays quiet
        // from minute ten until the next reset.
        var pass_seconds = (System.DateTime.Now - GetLastExpiresTime()).TotalSeconds;
        if (pass_seconds < 600)
            return true;
        return false;
    }

    public void UpdateExpiresTime()
    {
        if (!PersistenceData.HasKey(key_expires_time))
        {
            PersistenceData.SetDate(key_expires_time, System.DateTime.Now);
            DecideStoreType();
        }
        else
        {
            var pass_seconds = (System.DateTime.Now - GetLastExpiresTime()).TotalSeconds;
            if (pass_seconds > 3 * 60 * 60)
            {
                DecideStoreType();
                PersistenceData.SetDate(key_expires_time, System.DateTime.Now);
            }
        }
    }

    public System.DateTime GetLastExpiresTime()
    {
        return PersistenceData.GetDate(key_expires_time, System.DateTime.Now);
    }

    public void DecideStoreType()
    {
        // Random.Range with int bounds excludes the maximum, so code is 0, 1 or 2 with equal odds.
        var code = Random.Range(0, 3);
        AccessStasticsSdk.Store storetype;
        if (code == 0)
            storetype = AccessStasticsSdk.Store.Promotion_1d99;
        else if (code == 1)
            storetype = AccessStasticsSdk.Store.Promotion_4d99;
        else
            storetype = AccessStasticsSdk.Store.Promotion_8d99;
        PersistenceData.SetInt(key_expires_store, (int)storetype);
    }

    public int GetStoreTypeEnumIndex()
    {
        if (!PersistenceData.HasKey(key_expires_store))
            DecideStoreType();
        return PersistenceData.GetInt(key_expires_store, 3);
    }
}
