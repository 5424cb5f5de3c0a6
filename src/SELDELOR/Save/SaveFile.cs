/*
 * Keeps save data as one shared Hashtable in memory and passes every load, save and reset to the
 * lazily created SaveFileInternal. ISave subclasses each own one entry of that table under their
 * SAVE_KEY. Each subclass subscribes to the store's load event and loads as soon as it is
 * constructed. Its save hands its table back and only marks the store dirty, so nothing reaches
 * disk until SaveFile.save or forceSave runs.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SELDELOR.Save{
	public class SaveFile
	{
		public SaveFile()
		{
		}

		static SaveFile sInstance = null;
		public static SaveFile Instance
		{
			get {
				if(sInstance==null){
					sInstance = new SaveFile();
				}
				return sInstance;
			}
		}

		void load(Action<bool> callback = null)
		{
			SaveFileInternal.Instance.load(callback);
		}

		public void markDirty()
		{
			SaveFileInternal.Instance.markDirty();
		}

		public void forceSave(Action<bool> callback = null, bool silent = false)
		{
			SaveFileInternal.Instance.save(callback, silent);
		}

		public static void save(Action<bool> callback = null, bool silent = false)
		{
			SaveFile.Instance.forceSave(callback, silent);
		}

		public Hashtable Data {
			get { return SaveFileInternal.Instance.Data; }
		}

		/// <summary>
		/// On a missing key this returns false and leaves value as it was. On a hit the stored
		/// object is cast to T, which throws InvalidCastException if it holds another type.
		/// </summary>
		public bool TryGetValue<T>(string key, ref T value)
		{
			if(Data.ContainsKey(key)){
				value = (T)Data[key];
				return true;
			}
			return false;
		}

		public void reset(){
			SaveFileInternal.Instance.reset();
		}
	}

	public abstract class ISaveData{

		public abstract Hashtable toHashtable();
		public abstract void fromHashtable(Hashtable hashtable);

	}

	public abstract class ISave{
		protected Hashtable mHashtable;
		protected abstract string SAVE_KEY { get; }

		public ISave(){
			// Because the subscription comes first, every later load or reset of the store reruns
			// load, and the section picks up the replaced data.
			SaveFileInternal.Instance.EvtOnLoad += load;
			load();
		}

		protected virtual void onReset(){}

		protected virtual void onLoad(){}
		protected virtual void onSave(){}

		protected void load(){
			Debug.Log("Load for " + SAVE_KEY);
			mHashtable = null;
			// If the key is missing, the section starts from an empty table and onReset fills it.
			// onLoad runs in both cases.
			if(!SaveFile.Instance.TryGetValue(SAVE_KEY, ref mHashtable)){
				mHashtable = new Hashtable();
				onReset();
			}
			onLoad();
		}
		protected void save(){
			onSave();
			// The section's table is put into the shared data by reference. Marking dirty is what
			// lets the next save actually write.
			SaveFile.Instance.Data[SAVE_KEY] = mHashtable;
			SaveFile.Instance.markDirty();
		}

	}
}
