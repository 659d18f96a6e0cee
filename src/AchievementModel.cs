/*
 * Holds one achievement as read-only values filled from the JSON keys id, key, count and
 * depositCompleted; id is kept as an XorInt and converted to int on each read.
 */
using UnityEngine;
using President;
using President.Models;

public class AchievementModel {
	
	[SerializableField("id")]
	private XorInt m_id;
	
	
	[SerializableField("key")]
	private string m_key;

	[SerializableField("count")]
	protected long m_count;

	[SerializableField("depositCompleted")]
	protected bool m_depositCompleted;

	public AchievementModel() {
	}
	
	public int id {
		get {
			return (int)this.m_id;
		}
	}
	
	public string key {
		get {
			return m_key;
		}
	}
	
	public long count {
		get {
			return this.m_count;
		}
	}
	
	public bool depositCompleted {
		get {
			return this.m_depositCompleted;
		}
	}
}
