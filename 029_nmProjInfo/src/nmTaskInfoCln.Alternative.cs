/*
 * Keeps a project's list of calculation tasks together with the index of the selected one, and
 * keeps that index in step when tasks are removed or the list is cleared. Serialization goes
 * through the base collection helper: BeforeOperation reads the protected selection field by hand,
 * and AfterOperation resets fields that fail to load. Setting Selected marks the task protocol
 * dirty and raises a project notification, while RemoveAt2 and Clear2 change the index directly
 * and do neither. RecalcSelectedTaskSyntetics rebuilds the selected task's synthetic parameters
 * over its protocol points in parallel. SaveParetoDynamicLists writes every task's Pareto list to
 * one binary file, between a version number and a storage ID.
 */
using System;
using System.Globalization;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows.Forms;
using nmShared;
using iosoLog;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using nmSharedConst;
namespace nmProjInfo
{
	//================================================================================
	/// <summary> Срток таблица протокола расчетов</summary>
	/// <remarks> 
	///  <para>	Идентификатор класса: nmProjInfo.nmTaskInfoCln, Создан: 6.11.2005 13:32:29 </para>
	/// </remarks>
	[Serializable]
	public class nmTaskInfoCln : nmShared.nmCollectionBaseSerializable, nmShared.InmSerializeHelperSite, System.Runtime.Serialization.ISerializable
	{
		//-	Описание класса......................................................
		//		Срток таблица протокола расчетов.
		//---------------------------------------------------------------------------
		//-	Описание приватных (private) полей класса............................
		
		//---------------------------------------------------------------------------
		//-	Описание защищенных (protected) переменных класса....................
		protected int m_iSelected = nmTaskInfoCln.ciInvalidIndex;
		//---------------------------------------------------------------------------
		//-	Описание внутренних (internal) переменных класса.....................

		public nmTaskInfo PreReworkModeTaskCopy;
		[NonSerialized]
		public bool DefaultInitFiltersFormTask = true;
		public static int ciInvalidIndex = -1;

		[NonSerialized]
		public bool bFullUpdate;

		// Task выбранный в ревизионной транзакции в режиме ревизии
		// в случае если ревизия завершается успехом - тогда восстанавливаем пользовательскую версию Task-а из этой копии
		[NonSerialized]
		public nmTaskInfo RevogrTransactionTaskCopy;
		//---------------------------------------------------------------------------
		//-	Конструкторы класса..................................................
		//.....................................................................................
		//. ■ Описание ниже или нет
		public nmTaskInfoCln():base() { }
		// Используется при серализации. Необходимо для корректной работы интерфейса ISerializable
		protected nmTaskInfoCln(SerializationInfo info, StreamingContext context ) : this()
		{  
			// This object is passed as the helper site, so BeforeOperation and AfterOperation
			// below take part in loading.
			base.Deserialize(this,info,context,this);
		}

		void System.Runtime.Serialization.ISerializable.GetObjectData(SerializationInfo info,StreamingContext context)
		{
			base.Serialize(this,info,context, null);
		}

		bool nmShared.InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection,object obj,SerializationInfo info,StreamingContext context,System.Reflection.FieldInfo fi)
		{
			// Outside deserialization, and for public fields, it returns false and does nothing.
			if( nmSerializeDirection.Deserialize != enuDirection || fi.IsPublic )
				return false;
		
			// If reading fails, the exception goes to AfterOperation, which sets the selection to
			// ciInvalidIndex.
			try
			{
				switch( fi.Name )
				{
					case "m_iSelected": m_iSelected = (int)info.GetValue(fi.Name, fi.FieldType); break;
				}
			}
			catch(System.Exception e)
			{ 
				((nmShared.InmSerializeHelperSite)this).AfterOperation(enuDirection, obj, info, context, fi, e); 
			}
			// Returns true for every non-public field during deserialization, including fields the
			// switch does not name.
			return true;
		}

		bool nmShared.InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection,object obj,SerializationInfo info,StreamingContext context, System.Reflection.FieldInfo fi, System.Exception e)
		{
			// Acts only when deserializing a field has failed; the failed field is reset and false
			// is returned.
			if (nmSerializeDirection.Deserialize != enuDirection || null == e)
				return false;

			switch (fi.Name)
			{
				case "PreReworkModeTaskCopy": PreReworkModeTaskCopy = null; break;
				case "m_iSelected": m_iSelected = nmTaskInfoCln.ciInvalidIndex; break;
			}
			return false;
		}

		//---------------------------------------------------------------------------
		//-	Методы класса .......................................................
		//...................................................................................
		public nmTaskInfo this[int index]
		{
			get { return(nmTaskInfo)nmListHelper.Item(List,index); }
			set { nmListHelper.Set(List,index,value); }
		}
		//...................................................................................
		public nmTaskInfo this[ uint uiID ]
		{
			get 
			{ 
				// Returns the first task with this ID, or null.
				for( int i = 0; i < this.Count; i++ ) { if( uiID == this[i].ID ) { return this[i]; } }
				return null;
			}
		}
		//...................................................................................
		public nmTaskInfo this[ string sName ]
		{
			get
			{ 
				for( int i = 0; i < this.Count; i++ )
				{
					// Returns the first task whose Name equals sName exactly (case-sensitive), or
					// null.
					if( this[i].Name.Equals( sName ) ) { return this[i]; } 
				}
				return null;
			}
		}
		//...................................................................................
		public int Add( nmTaskInfo nmtiItem )
		{   return nmListHelper.Add(List, nmtiItem);  }
		//...................................................................................
		public nmTaskInfo AddNew()
		{ return this[Add(null == nmProjInfoCls.Default.Task ? new nmTaskInfo() : nmProjInfoCls.Default.Task.CreateCopy(false))]; }
		//...................................................................................
		public bool	CheckBounds(int iIndex)
		{ return nmListHelper.CheckBounds(List,iIndex); }
		//...................................................................................
		public int IndexOf( nmTaskInfo nmtiItem )
		{ return nmListHelper.IndexOf( List, nmtiItem ); }
		//...................................................................................
		public void CopyTo(nmTaskInfo[] array, int startIndex)
		{
			// startIndex is checked against this collection's bounds but is used as the position
			// in the target array.
			if( !CheckBounds(startIndex) )
				return;
			List.CopyTo( array, startIndex );
		}
		//...................................................................................
		public nmTaskInfo[] ToArray(int startIndex = 0)
		{
			if( !CheckBounds(startIndex) )
				return null;
			// For example, with 5 tasks and startIndex 2 the array holds tasks 2, 3 and 4.
			nmTaskInfo[] a = new nmTaskInfo[ this.Count-startIndex ];
			for( int i = startIndex; i < this.Count; i++ )
				a[i-startIndex] = this[i];
			return a;
		}
		//...................................................................................
	    /// <summary> Выбранная таблица(параметр терминала проекта) </summary>
		public int Selected
		{
			get { return m_iSelected; }
			set
			{
				// Setting the same value returns early, so no dirty flag is set and no
				// notification is raised.
				if( value == m_iSelected )
					return;
				// An index outside the list becomes ciInvalidIndex; with 3 tasks, setting 5 clears
				// the selection.
				m_iSelected = CheckBounds(value) ? value : nmTaskInfoCln.ciInvalidIndex;
				// The dirty flag is set and the notification is raised after the index has
				// changed.
				nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.TaskProtocol;
				nmProjInfoCls.RaiseNotify(this,nmProjInfoCls.NotifyCodes.TaskSelectedIndexChanged);
			}
		}

		public void RecalcSelectedTaskSyntetics(nmProjInfoCls projInfo)
		{
			// Does nothing when no task is selected.
			if (nmTaskInfoCln.ciInvalidIndex != m_iSelected)
			{
				var targetTask = this.SelectedTask;
				// The caches are replaced with new, empty concurrent dictionaries before the
				// parallel work starts.
				targetTask._synParamsCache = new ConcurrentDictionary<uint, nmFileParamInfo>();
				targetTask._StringIDIndexCache =	new ConcurrentDictionary<string, int>();

				// The cloned culture uses "." as the decimal separator, so parsing and formatting
				// in the loop do not depend on the user's locale.
				var myCI = (CultureInfo)System.Windows.Forms.Application.CurrentCulture.Clone();
				myCI.NumberFormat.NumberDecimalSeparator = ".";

				var count = targetTask.CalcProtocol.Count;
				// Each protocol point is processed on a pool thread, and the shared caches are
				// concurrent dictionaries.
				Parallel.For(0, count, (i) =>
				{
					// Pool threads are reused, so each iteration saves the thread's culture and
					// restores it in finally, even when the calculation throws.
					var prevCI = System.Threading.Thread.CurrentThread.CurrentCulture;
					System.Threading.Thread.CurrentThread.CurrentCulture = myCI;
					try
					{
					nmCalcProtocolPoint cpItem = targetTask.CalcProtocol[i];
					nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(projInfo, targetTask, cpItem.Protocol, recalcTaskIterators: false, recalcVector: false);
					}
					finally
					{
						System.Threading.Thread.CurrentThread.CurrentCulture = prevCI;
					}
				});
			}
		}

		//...................................................................................
		public nmTaskInfo SelectedTask
		{
			get
			{
				// Returns null whenever Selected is outside the list, including ciInvalidIndex.
				if( Selected < 0 || Selected >= Count )
					return null;
				return this[Selected];
			}
			set
			{
				int index = IndexOf(value);
				if( index < 0 && index >= Count  )
				{
					nmProjInfoCls.AddToLog("nmTaskInfoCln.SelectedTask.set - сначала надо добавить задачу в список, потом отмечать выбранной в нем.");
					return;
				}
				// A task that is not in the list gives an index of -1, which the Selected setter
				// turns into ciInvalidIndex.
				this.Selected = index;
			}
		}
		//...................................................................................
		public bool	SelectedExists
		{
			// True only when Selected is a valid position in the list.
			get { return CheckBounds(Selected); }
		}
		//...................................................................................
		public void Remove( nmTaskInfo mntiItem )
		{ RemoveAt2( IndexOf(mntiItem) ); }
		//...................................................................................
		public void RemoveAt2(int iIndex)
		{
			// The selection follows its task: with task 4 selected, removing task 2 moves it to 3,
			// and removing task 4 itself clears it.
			if( m_iSelected > iIndex )
				--m_iSelected;
			else if( m_iSelected == iIndex )
				m_iSelected = nmTaskInfoCln.ciInvalidIndex;
			List.RemoveAt(iIndex);
		}
		//...................................................................................
		public void Clear2()
		{
			// Resets the selection without the dirty flag or notification that the Selected setter
			// would raise.
			this.m_iSelected = nmTaskInfoCln.ciInvalidIndex;
			List.Clear();
		}
		//...................................................................................
		public int Set(int iIndex, nmTaskInfo nmtiItem)
		{ return nmListHelper.Set(List,iIndex,nmtiItem); }


		/// <summary>
		/// Сохраняет в папку с проектом списки решений
		/// </summary>
		/// <param name="fileName">Файл, в который будет проходить сохранение</param>
		/// <param name="internalProjectVersion">Версия формата для выбранного проекта</param>
		/// <param name="currentStorageID">Идентификатор, проекта</param>
		public void SaveParetoDynamicLists( string fileName, 
			nmVersionConst.InternalVersions internalProjectVersion, string currentStorageID )
		{
			Stream stream = null;
			try
			{
				// Any old file is deleted first, so the new file never keeps data from an earlier
				// save.
				if (File.Exists(fileName))
					File.Delete(fileName);

				string projInfoDir = Path.GetDirectoryName(fileName);
				// The project folder is created if it does not exist yet.
				if (!Directory.Exists(projInfoDir)) nmPath.DirectoryCreate(projInfoDir);

				stream = File.Create(fileName);
				BinaryFormatter formatter = new BinaryFormatter();

				// The format version is written first, then one Pareto list per task in list
				// order, then the storage ID; reading must follow the same order.
				formatter.Serialize(stream, (int)internalProjectVersion);

				foreach( nmTaskInfo t in this )
					iosoParetoList.Save(t.ParetoDynamicList, stream);

				formatter.Serialize(stream, currentStorageID);
			}
			catch( Exception ex )
			{
				// Any failure is logged rather than thrown, and the file may then be left partly
				// written.
				nmProjInfoCls.AddToLog("SaveParetoDynamicLists",ex, true);
			}
			finally
			{
				// The stream is closed in every case, including after an error.
				if( stream != null )
					stream.Close();
			}
		}
	}
}
