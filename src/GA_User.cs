/*
 * Turns optional user details into a Hashtable keyed by server field names and queues it as a user
 * event through GA_Queue. Each NewUser overload forwards to CreateNewUser and fills the arguments
 * it lacks with null. CreateNewUser adds an entry only for values that are set. For example,
 * NewUser(Gender.Female, 1990, null) queues two entries: gender 'F' and birth year "1990".
 */
using System.Collections;

public class GA_User {
    public enum Gender {
        Unknown = 0,
        Male = 1,
        Female = 2,
    }

    public GA_User() {
    }

    /// <summary>
    /// Sends only gender, birth year and friend count; every device and install field is passed as
    /// null.
    /// </summary>
    public void NewUser(Gender gender, int? birth_year, int? friend_count) {
        CreateNewUser(gender, birth_year, friend_count, null, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// Adds the device details; the six install fields are passed as null.
    /// </summary>
    public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk) {
        CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, null, null, null, null, null, null);
    }

    public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword) {
        CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, installPublisher, installSite, installCampaign, installAdgroup, installAd, installKeyword);
    }

    void CreateNewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword) {
        Hashtable data = new Hashtable();
        // Gender.Unknown adds no entry; male and female are sent as the single characters 'M' and
        // 'F'.
        if(gender == Gender.Male)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
        else if(gender == Gender.Female)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
        // A birth year of 0 is skipped just like null, while a friend count of 0 is still sent;
        // both numbers are sent as strings.
        if(birth_year != null && birth_year.Value != 0) // Unknown == 0
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
        if(friend_count != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
        // String fields are tested only against null, so any non-null string is added whatever its
        // content.
        if(ios_id != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);
        if(android_id != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);
        if(platform != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);
        if(device != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);
        if(os != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);
        if(osVersion != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);
        if(sdk != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
        if(installPublisher != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], installPublisher);
        if(installSite != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], installSite);
        if(installCampaign != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], installCampaign);
        if(installAdgroup != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], installAdgroup);
        if(installAd != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], installAd);
        if(installKeyword != null)
            data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], installKeyword);

        // When no field is set, for example with NewUser(Gender.Unknown, 0, null), nothing is
        // queued and only a warning is logged.
        if(data.Count == 0) {
            GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
            return;
        }

        GA_Queue.AddItem(data, GA_Submit.CategoryType.GA_User, false);
    }
}
