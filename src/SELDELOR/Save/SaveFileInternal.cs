/*
 * Holds the single in-memory save table and stores it in PlayerPrefs as one JSON string under a
 * fixed key. That string wraps a table of the form {"SavedTime": ticks, "Data": table}. The first
 * access to Instance loads it. A dirty flag decides whether save writes anything. EvtOnLoad tells
 * subscribers that Data was replaced, after each load and after reset.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SELDELOR.Save{
	public class SaveFileInternal
	{
		public SaveFileInternal()
		{
		}

		static SaveFileInternal sInstance = null;
		public static SaveFileInternal Instance
		{
			get {
				if(sInstance==null){
					sInstance = new SaveFileInternal();
					// Loading right after construction means Data is filled before any caller sees
					// the instance. The Initialized guard keeps this from loading twice.
					sInstance.initialize();
				}
				return sInstance;
			}
		}

		private Hashtable mData;
		private TimeSpan mSavedTimeSpan;

		public bool Initialized { get; private set; }

		private string SAVE_KEY {
			get { return "Carneyvale"; }
		}


		public Action<bool> EvtOnSaveStart;
		public Action<bool> EvtOnSaveDone;
		public Action EvtOnLoad;


		private void initialize(){
			if(Initialized)return;
			Initialized = true;

			load();
		}
		public Hashtable Data {
			get { return mData; }
		}

		public TimeSpan SavedTimeSpan {
			get {
				return mSavedTimeSpan;
			}
		}

		public bool IsDirty {
			get;
			set;
		}
		public bool IsLoading {
			get;
			set;
		}

		public bool IsSaving {
			get;
			set;
		}


		public void markDirty(){
			IsDirty = true;
		}

		public void save(Action<bool> callback = null, bool silent = false){

			// When nothing is marked dirty, no write happens, yet the callback still reports
			// success.
			if(!IsDirty){
				if(callback != null)callback(true);
				return;
			}

			saveToLocal();

			if(callback != null)callback(true);
		}

		public void load(Action<bool> callback = null){
			loadFromLocal();
			if(callback!=null)callback(true);
		}

		void loadFromLocal(){
			IsLoading = true;

			// A fresh table is created before anything is read, so Data is empty rather than null
			// when nothing is stored or when the stored JSON has no "Data" entry.
			mData = new Hashtable();
			
			string saveString = PlayerPrefs.GetString(SAVE_KEY, string.Empty);

			if(string.IsNullOrEmpty(saveString))
			{
				Debug.Log("loadFromLocal: No saveString found. ");
				if(EvtOnLoad != null)EvtOnLoad();
				IsDirty = IsLoading = false;
				return;
			}

			Hashtable savedHash = saveString.hashtableFromJson();

			// Only the two known keys are used, and any others are ignored.
			foreach(string key in savedHash.Keys){
				switch (key) {
				case "SavedTime":
					// Convert.ToInt64 turns whatever numeric object the parsed table holds into
					// the tick count.
					mSavedTimeSpan = new TimeSpan(Convert.ToInt64(savedHash [key]));
					break;
				case "Data":
					Debug.Log("set mData from local savedHash");
					mData = (Hashtable) savedHash[key];
					break;
				}
			}

			// IsDirty is cleared after the event, so any markDirty made by a handler during
			// loading is dropped.
			if(EvtOnLoad != null)EvtOnLoad();
			IsDirty = IsLoading = false;
		}

		void saveToLocal(){
			IsSaving = true;
			// This is local-time ticks, in units of 100 nanoseconds. For example, 1 second after
			// midnight on day one is 10,000,000 ticks.
			mSavedTimeSpan = TimeSpan.FromTicks(DateTime.Now.Ticks);
			Hashtable hash = new Hashtable();
			hash["SavedTime"] = mSavedTimeSpan.Ticks;
			hash["Data"] = mData;
			string saveString = hash.toJson();
			PlayerPrefs.SetString(SAVE_KEY, saveString);
			PlayerPrefs.Save();
			// The flags are cleared only after PlayerPrefs.Save has returned.
			IsSaving = IsDirty = false;
		}

		void removeLocalSaveFile(){
			PlayerPrefs.DeleteKey(SAVE_KEY);
			PlayerPrefs.Save();
			IsDirty = false;
		}

		public void reset(){
			mData = new Hashtable();
			// Sections reload from the empty table, so none writes its old data back.
			if(EvtOnLoad != null)EvtOnLoad();
			// Forcing dirty makes save pass its check and overwrite the stored string with the
			// empty table.
			IsDirty = true;
			save();
		}
	}
}
