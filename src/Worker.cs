/*
 * Component holding only public fields for a product job: its ID, durations, start time, status
 * flags, building and item.
 */
using UnityEngine;
using System;
using President;
using BestHTTP;
using President.Models;

public class Worker : MonoBehaviour
{
	public BuildingBar progress;
	
	public int 			ProductID;
	public TimeSpan		ProductTime;
	public DateTime 	StartTime;
	public TimeSpan 	WorkTime;
	
	public bool 		IsStart;
	public bool 		IsCompleted;
	public GameObject	Building;
	public ItemModel Item;
}
