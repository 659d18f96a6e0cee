
/// <summary>
/// Data holders: GoogleAccounts and GoogleAccount map JSON keys to fields for a device's account
/// list, and UserFromAttributeData holds three referrer values and can log them.
/// </summary>
public class GoogleAccounts {

	[President.SerializableField("googleAccounts")]
	public GoogleAccount[] googleAccounts;
	
	[President.SerializableField("deviceId")]
	public string deviceId;
}

public class GoogleAccount {
	
	[President.SerializableField("key")]
	public string key;
	
	[President.SerializableField("name")]
	public string name;
}

public class UserFromAttributeData
{
	public string fromCode;
	public string fromParam;
	public string fromAffiliate;
	
	public void printData() {
		Debug.Log("fromCode: " + fromCode + ", fromParam: " + fromParam + ", fromAffiliate: " + fromAffiliate);
	}
}
