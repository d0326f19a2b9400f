/*
 * Holds the data that describes an optimization task: Pareto points, initial points, run limits,
 * and the input, output and synthetic parameter descriptors, each with a typed collection. Every
 * element type and every collection has CreateCopy, and each collection copies by calling
 * CreateCopy on each element and adding the result to a new instance. The parameter classes and
 * most of the collections serialize through nmSerializeHelper or nmCollectionBaseSerializable from
 * custom ISerializable constructors. Two types also implement InmSerializeHelperSite so that a
 * field that fails to deserialize is reset to a default. Pareto points hold indexes into the
 * selected task's calculation protocol and read it back only when formatted as text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using nmMUISupport;
using nmShared;
using nmOptimizerLib;
using System.Collections;

namespace nmProjInfo
{
	/// <summary>
	/// Описывает точку вычислений для текущего состояния оптимизации (State = nmTaskOptimState.Analysis or nmTaskOptimState.Paused, может быть и nmTaskOptimState.Start)
	/// </summary>
	[Serializable()]
    [DebuggerDisplay("Count:{PointIndexes.Length} Indexes: {ToStringCSV(true, true).Replace(\"\t\", \" \")}")]
	public class nmParetoPoint
	{
		public nmParetoPoint CreateCopy()
		{
			return new nmParetoPoint 
			{
				IterationIndex = this.IterationIndex,
				PointIndexes = nmArrayHelper.CreateCopy(this.PointIndexes)
			};
		}

        /// <summary>
        /// индекс итерации Парето
        /// </summary>
        public int IterationIndex;

        /// <summary>
        /// индексы точек, соответствующих точке Парето с данным IterationIndex, в таблице обвой точек вычислений
        /// 
        /// это должен быть массив, текущей проблемы!!! все точки находятся между первой и последней точкой массива
        /// точка которая была вызвана в первую очередь - она будет первой,
        /// точка которая была вызвана после всех точек - она будет последней
        /// </summary>
        public int[] PointIndexes;

        /// <summary>
        /// Formats one point reference. callIndex is treated as 1-based: with onlyCallIndex, 5
        /// becomes "\t5"; otherwise it reads CalcProtocol[4] of the selected task in the active
        /// project and prefixes the row with a line break and a tab.
        /// </summary>
        private string ToStringCSV(int callIndex, bool onlyCallIndex)
        {
            if (onlyCallIndex)
                return "\t" + callIndex.ToString();
            // Without an active project or a selected task, or when the index is past the
            // protocol's end (Count 5 and callIndex 6), a notice is logged and a placeholder line
            // takes the row's place.
            if (nmProjInfoCls.ActiveProject == null ||
                !nmProjInfoCls.ActiveProject.Tasks.SelectedExists ||
                nmProjInfoCls.ActiveProject.Tasks.SelectedTask.CalcProtocol.Count < callIndex)
            {
                nmProjInfoCls.AddToLog("ToStringCSV: невозможно получить затребованную информацию.", false, null);
                return "\r\n\tcannot get information to callIndex = " + callIndex.ToString();
            }
            // callIndex - 1 turns the stored 1-based index into the protocol's 0-based position,
            // so Count 5 and callIndex 5 read element 4.
            return "\r\n\t" + nmProjInfoCls.ActiveProject.Tasks.SelectedTask.CalcProtocol[callIndex - 1].ToStringCSV();
        }

        /// <summary>
        /// Builds a tab-separated line that starts with IterationIndex and then lists each point.
        /// With IterationIndex 3, PointIndexes {4, 7} and onlyCallIndex, forward gives "3\t4\t7"
        /// and backward gives "3\t7\t4".
        /// </summary>
        public string ToStringCSV(bool forward, bool onlyCallIndex)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(IterationIndex);
            // When PointIndexes is null, only the separator is returned, without the iteration
            // index.
            if (this.PointIndexes != null)
            {
                // forward walks the array from first to last call; otherwise it walks from last to
                // first.
                if (forward)
                    for (int i = 0; i < this.PointIndexes.Length; i++)
                        sb.Append(ToStringCSV(this.PointIndexes[i], onlyCallIndex));
                else // в обратном порядке вызов функций
                    for (int i = this.PointIndexes.Length - 1; i >= 0; i--)
                        sb.Append(ToStringCSV(this.PointIndexes[i], onlyCallIndex));
            }
            else
                return onlyCallIndex ? "\t" : "\r\n\t";

            return sb.ToString();
        }
	}

	/// <summary>
	/// Коллекция точек последней итерации
	/// </summary>
	[Serializable()]
	public class nmParetoPointCln : CollectionBase
    {
        /// <summary>
        /// As this is not a standart .Net collection, we cannot utilize nmCollectionBaseSerializable
        /// </summary>
        public int LastSavedIndex = -1;

        /// <summary>
        ///  Добаляет элемент к коллекции
        /// </summary>
        /// <param name="nmppiItem">Элемент для добавления</param>
        /// <returns>Индекс в коллекции</returns>
        public int Add(nmParetoPoint nmppiItem) { return nmListHelper.Add(this.List, nmppiItem); }

		/// <summary>
		///  Добаляет новый элемент к коллекции
		/// </summary>
		/// <returns>Добавленный элемент</returns>
		public nmParetoPoint AddNew()
		{ return this.Item(this.Add(new nmParetoPoint())); }
		
		/// <summary>
		/// Метод Item 
		/// </summary>
		/// <param name="iIndex"> iIndex item - индекс элемента</param>
		public nmParetoPoint Item(int iIndex) { return (nmParetoPoint)nmListHelper.Item(this.List, iIndex); }

		/// <summary>
		/// Метод Item 
		/// </summary>
		/// <param name="iIterationIndex"> iid item - IterationIndex точки оптимизации</param>
		public nmParetoPoint ItemByIterationIndex(int iIterationIndex)
		{
            // The count is read once when the loop starts. The scan returns the first point whose
            // IterationIndex matches and returns null when none does.
            for (int i = this.List.Count, l = 0; l < i; l++)
			{
                nmParetoPoint nmppPoint = (nmParetoPoint)nmListHelper.Item(this.List, l);
				if (nmppPoint.IterationIndex == iIterationIndex)
					return nmppPoint;
			}
			return null;
		}

		/// <summary>
		/// Отдает индекс объекта
		/// </summary>
		/// <param name="nmppiItem">объект для которого надлежит вернуть индекс</param>
		public int IndexOf(nmParetoPoint nmppiItem)
		{ return nmListHelper.IndexOf(this.List, nmppiItem); }

		/// <summary>
		/// Создает полную копию объекта и всего, что в нем содержиться
		/// </summary>
		/// <returns></returns>
		public nmParetoPointCln CreateCopy()
		{
			nmParetoPointCln a = new nmParetoPointCln();
			foreach (nmParetoPoint nmppPoint in this)
				a.Add(nmppPoint.CreateCopy());
			return a;
		}

        public void Set(int index, nmParetoPoint p)
        {
            nmListHelper.Set(List, index, p);
        }
	}

	[Serializable()]
	public class nmTaskInitialPointInfo  
	{
		public nmTaskInitialPointState State;

		/// <summary>
		/// Новые входные параметры задачи
		/// </summary>
        public object[] InParams;
		/// <summary>
		/// Новые выходные параметры
		/// </summary>
        public object[] OutParams;
		/// <summary>
		/// Новые синтетические параметры
		/// </summary>
        public object[] SyntheticParams;

        /// <summary>
        /// Indicates that InParams also has OutParams and SyntheticParams
        /// </summary>
        [NonSerialized]
        public bool bFullCalculatedPoint;

        /// <summary>
        /// Like bFullCalculatedPoint, this field is skipped by serialization, so it is 0 after
        /// deserialization. CreateCopy does not carry either field, so both start at their defaults
        /// in a copy.
        /// </summary>
        [NonSerialized]
        public long iIndex;

		/// <summary>
		/// The copy carries State and the three parameter arrays, each passed through
		/// nmArrayHelper.CreateCopy and cast back to object[].
		/// </summary>
		public nmTaskInitialPointInfo CreateCopy()
		{
			nmTaskInitialPointInfo nmtipiResult = new nmTaskInitialPointInfo();
            nmtipiResult.InParams = (object[])nmArrayHelper.CreateCopy(InParams);
            nmtipiResult.OutParams = (object[])nmArrayHelper.CreateCopy(OutParams);
			nmtipiResult.State = State;
            nmtipiResult.SyntheticParams = (object[])nmArrayHelper.CreateCopy(SyntheticParams);
			return nmtipiResult;
		}
	}

	[Serializable()]
	public class nmTaskInitialPointInfoCln : nmCollectionBaseSerializable, InmSerializeHelperSite, ISerializable
	{
        /// <summary>
        /// If we do not need the parameters that should be optimized
        /// </summary>
        public bool bFullProtocolFilter = true;

		public nmTaskInitialPointInfoCln() : base() { }
		/// <summary>
		/// Passes this as the serialize helper site, so the AfterOperation hook below runs for each
		/// field as the collection is read back.
		/// </summary>
		protected nmTaskInitialPointInfoCln(SerializationInfo info, StreamingContext context)
			: this()
		{
			Deserialize(this, info, context, this);
		}
		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writing passes no site, so the hooks take part only in deserialization.
			Serialize(this, info, context, null);
		}

        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, 
            object obj, System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context, 
            System.Reflection.FieldInfo fi)
        {
            return false;
        }

        /// <summary>
        /// Acts only when deserializing and reading a field threw. If the failing field is
        /// bFullProtocolFilter, the flag is set back to its default of true. Every path returns
        /// false.
        /// </summary>
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, 
            object obj, System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context, 
            System.Reflection.FieldInfo fi, System.Exception e)
        {
            if (nmSerializeDirection.Deserialize != enuDirection)
                return false;

            if (e == null)
                return false;

            if (fi.Name == "bFullProtocolFilter")
            {
                bFullProtocolFilter = true;
            }
            return false;
        }

		#endregion
		public bool CheckBounds(int iIndex)
		{ return nmListHelper.CheckBounds(this.List, iIndex); }

		public int Add(nmTaskInitialPointInfo item) { return nmListHelper.Add(this.List, item); }
		
		public nmTaskInitialPointInfo AddNew()
		{ return this.Item(this.Add(new nmTaskInitialPointInfo())); }

		public nmTaskInitialPointInfo Item(int iIndex)
		{ return (nmTaskInitialPointInfo)nmListHelper.Item(this.List, iIndex); }

		public int Set(int iIndex, nmTaskInitialPointInfo item) { return nmListHelper.Set(this.List, iIndex, item); }
		/// <summary>
		/// Отдает индекс объекта
		/// </summary>
		/// <param name="nmtiItem">объект для которого надлежит вернуть индекс</param>
		public int IndexOf(nmOutTaskParamInfo nmtiItem)
		{ return nmListHelper.IndexOf(this.List, nmtiItem); }

		/// <summary>
		/// Проверяет выход параметров из заданного интервала
		/// </summary>
		/// <param name="nmtptParamType">Тип параметра (входной, выходной или синтетический)</param>
		/// <param name="iParamIndex">Индекс параметра</param>
		/// <param name="dblLowerBound">Нижняя граница интерваал</param>
		/// <param name="dblUpperBound">Верняя граница интервала</param>
		/// <param name="bLowerCheck">Необходимость выполнения проверки на выход параметров за нижнюю границу</param>
		/// <param name="bUpperCheck">Необходимость выполнения проверки на выход параметров за верхнюю границу</param>
		/// <returns>Индекс первого с начала коллекции элемента, для которого обнаружен выход за границы.
		/// -1: не обнаружено выхода параметров за заданный интервал
		/// -2: неизвестный тип параметра</returns>
		public int CheckValueBounds(nmTaskParamType nmtptParamType,
									int iParamIndex,
									double dblLowerBound,
									double dblUpperBound,
                                    bool bLowerCheck,
                                    bool bUpperCheck)
		{
			// When neither bound is checked, nothing can be out of range, so -1 is returned before
			// any item is read.
			if ((bLowerCheck == false) && (bUpperCheck == false))
				return -1;

			for (int i = 0; i < this.Count; i++)
			{
				bool bCorrectIndex = true;
				double dblValue = 0;

				switch (nmtptParamType)
				{
					case nmTaskParamType.In:
						{
							bCorrectIndex = ((iParamIndex >= 0) && (iParamIndex < (this.Item(i).InParams == null ? 0 : this.Item(i).InParams.Length)));
                            if (bCorrectIndex)
                                dblValue = (this.Item(i).InParams[iParamIndex] == null) ? (bLowerCheck ? dblLowerBound : dblUpperBound) : Convert.ToDouble(this.Item(i).InParams[iParamIndex]);
							break;
						}
					case nmTaskParamType.Out:
						{
							bCorrectIndex = ((iParamIndex >= 0) && (iParamIndex < (this.Item(i).OutParams == null ? 0 : this.Item(i).OutParams.Length)));
                            if (bCorrectIndex)
                                dblValue = (this.Item(i).OutParams[iParamIndex] == null) ? (bLowerCheck ? dblLowerBound : dblUpperBound) : Convert.ToDouble(this.Item(i).OutParams[iParamIndex]);
							break;
						}
					case nmTaskParamType.Synthetic:
						{
							bCorrectIndex = ((iParamIndex >= 0) && (iParamIndex < (this.Item(i).SyntheticParams == null ? 0 : this.Item(i).SyntheticParams.Length)));
                            if (bCorrectIndex)
                                dblValue = (this.Item(i).SyntheticParams[iParamIndex] == null) ? (bLowerCheck ? dblLowerBound : dblUpperBound) : Convert.ToDouble(this.Item(i).SyntheticParams[iParamIndex]);
							break;
						}
					default:
						{
                            nmProjInfoCls.AddToLog("nmTaskInitialPointInfoCln.CheckValueBounds: unknown value for nmTaskParamType enum!", false, null);
							return -2;
						}
				}

				// An index outside any single item's array stops the scan with -2, even if earlier
				// items were checked without problems.
				if (!bCorrectIndex)
					return -2;

                // Returns the first item that breaks a checked bound. With bounds [0, 10], both
                // checks on, and values 3 then 12, the result is 1. Each bound is strict, so a
                // value equal to a bound passes.
                if ((bLowerCheck && (dblValue < dblLowerBound))
                    || (bUpperCheck && (dblValue > dblUpperBound)))
					return i;
			}
			// Reached only when every item passed, or when the collection is empty.
			return -1;
		}

		public nmTaskInitialPointInfoCln CreateCopy()
		{
			nmTaskInitialPointInfoCln nmtipicResult = new nmTaskInitialPointInfoCln();
			foreach (nmTaskInitialPointInfo nmtipiItem in this)
				nmtipicResult.Add(nmtipiItem.CreateCopy());
			return nmtipicResult;
		}
	}


    [Serializable()]
	public class nmTaskExecuteInfo
	{
        /// <summary>
        /// The defaults for Days and Iterations equal MaxDays and MaxIterations below.
        /// </summary>
        public int Days = 30;
        public int Hours;
        public int Minutes;
        public int Iterations = 15000;

		public nmTaskExecuteInfo CreateCopy()
		{
			nmTaskExecuteInfo nmteiInfoResult = new nmTaskExecuteInfo();
			nmteiInfoResult.Days = Days;
			nmteiInfoResult.Hours = Hours;
			nmteiInfoResult.Iterations = Iterations;
			nmteiInfoResult.IterationsDelta = IterationsDelta;
			nmteiInfoResult.Minutes = Minutes;
			return nmteiInfoResult;
		}

		/// <summary>
		/// Combines days, hours and minutes with zero seconds. Days 1, Hours 2 and Minutes 30 give
		/// 1.02:30:00. Hours or minutes above their usual range roll over into the larger unit.
		/// </summary>
		public TimeSpan AsTimeSpan
		{
            get {
                return new TimeSpan(this.Days, this.Hours, this.Minutes, 0);
            }
		}

        public const int MaxDays = 30;
        public const int MaxIterations = 15000;

        /// <summary>
        /// Кол-во дополнительных вызовов, закинутых в очередь, для дополнительных подсчетов в результатах
        /// </summary>
        public int IterationsDelta = 0;
	}

	[Serializable()]
	public class nmSyntheticTaskParamInfo : ISerializable
	{
        public uint ID;
        public string StringID;

        public string Name;
        public nmSyntheticTaskParamType Type;
        public string Formula = "0";

        public nmSyntheticTaskParamLimitType LimitType;
        public double LimitBottom;

        public string Constraint = "0";

        public double LimitTop = 1.0;

        public double Significance = 1;

        public string Description;

		public nmSyntheticTaskParamInfo()
		{
		}

		protected nmSyntheticTaskParamInfo(SerializationInfo info, StreamingContext context)
			: this()
		{
			nmSerializeHelper.Deserialize(this, info, context, null);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			nmSerializeHelper.Serialize(this, info, context, null);
		}

		public override string ToString() { return this.Name; }

		public nmSyntheticTaskParamInfo CreateCopy()
		{
			nmSyntheticTaskParamInfo nmstpiResult = new nmSyntheticTaskParamInfo();
			// Constraint and Formula are dereferenced with ToString, so a null in either of
			// them throws here.
			nmstpiResult.Constraint = this.Constraint.ToString();
			nmstpiResult.Formula = this.Formula.ToString();
			nmstpiResult.ID = this.ID;
			nmstpiResult.LimitBottom = LimitBottom;
			nmstpiResult.LimitTop = LimitTop;
			nmstpiResult.LimitType = LimitType;
            nmstpiResult.Name = Name;
			nmstpiResult.Significance = Significance;
			nmstpiResult.Type = Type;
            nmstpiResult.StringID = StringID;
            nmstpiResult.Description = Description;
			return nmstpiResult;
		}
	}

	[Serializable()]
	public class nmSyntheticTaskParamInfoCln : nmCollectionBaseSerializable, ISerializable
	{
		public nmSyntheticTaskParamInfoCln() : base() { }
		protected nmSyntheticTaskParamInfoCln(SerializationInfo info, StreamingContext context)
			: this()
		{
			Deserialize(this, info, context, null);
		}
		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Serialize(this, info, context, null);
		}
        /// <summary>
        /// Gives each element with a null or empty StringID a new one. Each call to NewStringID
        /// rescans the collection, so it sees IDs given to earlier elements in the same pass.
        /// </summary>
        public override void OnDeserialization()
        {
            if (this.Count > 0)
                foreach (nmSyntheticTaskParamInfo p in this)
                {
                    if (p.StringID == null || p.StringID.Length == 0)
                        p.StringID = NewStringID();
                }
        }
        static protected string csParamIdPrefix = nmSharedConst.nmParamIdPrefix.Synthetic.ToString();
        /// <summary>
        /// Takes the numeric part of every non-empty StringID by removing all occurrences of the
        /// prefix, keeps the largest (0 when none), and passes it with the prefix to
        /// nmTaskParamHelper.ParamStringId to form the new ID.
        /// </summary>
        public string NewStringID()
        {
            int id = 0;
            foreach (nmSyntheticTaskParamInfo p in this)
            {
                if (p.StringID != null && p.StringID.Length > 0)
                {
                    // int.Parse throws if what is left after removing the prefix is not a plain
                    // integer, and the exception leaves this method.
                    int id2 = int.Parse(p.StringID.Replace(csParamIdPrefix, ""));
                    if (id < id2) id = id2;
                }
            }
            return nmTaskParamHelper.ParamStringId(csParamIdPrefix, id);
        }
		#endregion
		#region Общие вещи по коллекции
		public bool CheckBounds(int iIndex)
		{ return nmListHelper.CheckBounds(this.List, iIndex); }
		
		/// <summary>
		/// Plain string equality, so a null argument matches an element whose StringID is null.
		/// </summary>
		public bool CheckStringID(string sStringID)
		{
            foreach (nmSyntheticTaskParamInfo p in this)
			{
				if (sStringID == p.StringID)
					return true;
			}
			return false;
		}

        /// <summary>
        /// Gives an element with no StringID a new one before it is stored, so IDs are filled in at
        /// insertion. The element is added to List directly, not through nmListHelper.
        /// </summary>
        public int Add(nmSyntheticTaskParamInfo p)
		{
            if (p.StringID == null || p.StringID.Length == 0)
                p.StringID = NewStringID();
            return this.List.Add(p);
		}
		public nmSyntheticTaskParamInfo AddNew()
		{ return this.Item(this.Add(new nmSyntheticTaskParamInfo())); }

		public nmSyntheticTaskParamInfo Item(int iIndex)
		{ return (nmSyntheticTaskParamInfo)nmListHelper.Item(this.List, iIndex); }

		/// <summary>
		/// Returns the first element whose Name equals sName exactly, skipping null names, or null
		/// when none matches.
		/// </summary>
		public nmSyntheticTaskParamInfo Item(string sName)
		{
            for (int i = 0; i < Count; i++)
                if (null != Item(i).Name && Item(i).Name.Equals(sName)) return Item(i);

            return null;
		}

        public nmSyntheticTaskParamInfo Item(uint uiID)
        {
            for (int i = 0; i < Count; i++)
                if (uiID == Item(i).ID)
                    return Item(i);
            return null;
        }

		/// <summary>
		/// Отдает индекс объекта
		/// </summary>
		/// <param name="nmtiItem">объект для которого надлежит вернуть индекс</param>
		public new int IndexOf(nmSyntheticTaskParamInfo nmtiItem)
		{ return nmListHelper.IndexOf(this.List, nmtiItem); }

		/// <summary>
		/// Each element copy keeps its StringID, so Add creates new IDs only for source elements
		/// that lacked one.
		/// </summary>
		public nmSyntheticTaskParamInfoCln CreateCopy()
		{
			nmSyntheticTaskParamInfoCln nmstpicResult = new nmSyntheticTaskParamInfoCln();
			foreach (nmSyntheticTaskParamInfo nmstpiItem in this)
				nmstpicResult.Add(nmstpiItem.CreateCopy());
			return nmstpicResult;
		}

		/// <summary>
		/// Удаляет параметр по индексу
		/// </summary>
		/// <param name="iIndex"></param>
		/// <returns>успешно выполнено или нет</returns>
		public bool Remove(int iIndex)
		{
			this.Item(iIndex);
			return nmListHelper.Remove(this.List, iIndex);
		}
		#endregion
	}


	/// <summary>
	/// Описывает выходной параметр в задаче
	/// </summary>
	[Serializable()]
	public class nmOutTaskParamInfo : ISerializable
	{
        public uint RefID;
        public string StringID;

        public nmOutTaskParamType Type;

		public string Constraint = "";

        public nmOutTaskParamLimitType LimitType;
        public double LimitBottom;

        /// <summary>
        /// The float literals 1.0f and 1f widen to exactly 1.0 as doubles.
        /// </summary>
        public double LimitTop = 1.0f;

        public double Significance = 1f;

		public nmOutTaskParamInfo()
		{
		}

		protected nmOutTaskParamInfo(SerializationInfo info, StreamingContext context)
			: this()
		{
			nmSerializeHelper.Deserialize(this, info, context, null);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			nmSerializeHelper.Serialize(this, info, context, null);
		}

		/// <summary>
		/// Constraint is dereferenced with ToString, so a null Constraint throws here.
		/// </summary>
		public nmOutTaskParamInfo CreateCopy()
		{
			nmOutTaskParamInfo r = new nmOutTaskParamInfo();
			r.Constraint = this.Constraint.ToString();
			r.LimitBottom = this.LimitBottom;
			r.LimitTop = this.LimitTop;
			r.LimitType = this.LimitType;
			r.RefID = this.RefID;
			r.Significance = this.Significance;
			r.Type = this.Type;
			return r;
		}
	}

	[Serializable()]
	public class nmOutTaskParamInfoCln : nmCollectionBaseSerializable, ISerializable
	{
        static protected string csParamIdPrefix = nmSharedConst.nmParamIdPrefix.Out.ToString();

		public nmOutTaskParamInfoCln() : base() { }
		protected nmOutTaskParamInfoCln(SerializationInfo info, StreamingContext context)
			: this()
		{
			Deserialize(this, info, context, null);
		}
		#region ISerializable Members
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Serialize(this, info, context, null);
		}
        public override void OnDeserialization()
        {
        }
		#endregion
		#region Общие вещи по коллекции
		public bool CheckBounds(int iIndex)
		{ return nmListHelper.CheckBounds(this.List, iIndex); }

        public int Add(nmOutTaskParamInfo p)
		{ return this.List.Add(p); }

        public void InsertAt(int iIndex, nmOutTaskParamInfo p)
		{ this.List.Insert(iIndex, p); }
		
		public nmOutTaskParamInfo AddNew()
		{ return this.Item(this.Add(new nmOutTaskParamInfo())); }

		public nmOutTaskParamInfo Item(int iIndex)
		{ return (nmOutTaskParamInfo)nmListHelper.Item(this.List, iIndex); }

		public nmOutTaskParamInfo Item(uint uiRefID)
		{
			for (int i = 0; i < Count; i++)
				if (uiRefID == Item(i).RefID)
					return Item(i);
			return null;
		}

		/// <summary>
		/// Отдает индекс объекта
		/// </summary>
		/// <param name="nmtiItem">объект для которого надлежит вернуть индекс</param>
		public new int IndexOf(nmOutTaskParamInfo nmtiItem)
		{ return this.List.IndexOf(nmtiItem); }

		public nmOutTaskParamInfoCln CreateCopy()
		{
			nmOutTaskParamInfoCln nmotpicResult = new nmOutTaskParamInfoCln();
			foreach (nmOutTaskParamInfo nmotpiItem in this)
				nmotpicResult.Add(nmotpiItem.CreateCopy());
			return nmotpicResult;
		}

		/// <summary>
		/// Создает коллекцию (для более удобного использования индексов в коллекциях).
		/// </summary>
		/// <param name="iNullElemCount"></param>
		public void CreateEmptyElemCollection(int iNullElemCount)
		{
			// Appends iNullElemCount default descriptors so that positions exist to be filled
			// later by SetItem. Zero or a negative count adds nothing.
			for (int i = 0; i < iNullElemCount; i++)
				this.List.Add(new nmOutTaskParamInfo());
		}

		public void SetItem(int iIndex, nmOutTaskParamInfo nmtiItem)
		{
			// Goes through the CollectionBase IList indexer, so an index outside 0..Count-1 throws
			// ArgumentOutOfRangeException instead of growing the list.
			this.List[iIndex] = nmtiItem;
		}
		#endregion
	}


	/// <summary>
	/// Описывает входной параметр в задаче
	/// 
	/// </summary>
	[Serializable()]
	[DebuggerDisplay("String ID: {StringID}")]
    public class nmInTaskParamInfo : ISerializable, InmSerializeHelperSite
	{
		public nmInTaskParamInfo()
		{
		}

		protected nmInTaskParamInfo(SerializationInfo info, StreamingContext context)
			: this()
		{
			nmSerializeHelper.Deserialize(this, info, context, null);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			nmSerializeHelper.Serialize(this, info, context, null);
		}

		/// <summary>
		/// Formula is dereferenced with ToString, so a null Formula throws. dArrEnumVals is
		/// assigned by reference, so the copy and the source share one array, and a change to an
		/// element shows in both. StringID is not set on the copy.
		/// </summary>
		public nmInTaskParamInfo CreateCopy()
		{
			nmInTaskParamInfo r = new nmInTaskParamInfo();
			r.Formula = this.Formula.ToString();
			r.LimitBottom = this.LimitBottom;
			r.LimitTop = this.LimitTop;
			r.RefID = this.RefID;
			r.Type = this.Type;
            r.IsEnum = this.IsEnum;
            r.dArrEnumVals = dArrEnumVals;

			return r;
		}

        public nmInTaskParamType Type = nmInTaskParamType.Dependent;
        public uint RefID;
        public string StringID;

        public string Formula = "0";

        public double LimitBottom;
        public double LimitTop = 1;

        public bool IsEnum
        {
            // we don't want to draw if Type is Dependent, to save us from major changes if something strange happen
            get 
            {
                // A Dependent parameter always reports false, whatever was stored through the
                // setter. Since Type defaults to Dependent, a new descriptor is not an enum until
                // its Type changes.
                return Type != nmInTaskParamType.Dependent && _isEnum;
            }
            set { _isEnum = value; }
        }
        private bool _isEnum;

        public double[] dArrEnumVals;

        /// <summary>
        /// Maps an optimizer value to an enum value by taking the floor as an index. With values
        /// {10, 20, 30}, 1.7 gives 20, and 3.0 is clamped to the last slot and gives 30. The input
        /// must lie in [0, Length]; a value outside it produces an index out of range and throws.
        /// </summary>
        public double ConvertValOptimToEnum(double dVal)
        {
            int i;
            i = (int)System.Math.Floor(dVal);

            /// so, if dVal == dArrEnumVals.Length, return the last enum value
            if (i == dArrEnumVals.Length)
                i = dArrEnumVals.Length - 1;

            return dArrEnumVals[i];
        }

        /// <summary>
        /// This is the inverse of the conversion above, using exact equality: with {10, 20, 30}, 20
        /// gives 1. A value not in the array is logged and gives 0, the same result as the first
        /// enum value.
        /// </summary>
        public double ConvertEnumToValOptim(double dEnum)
        {
            int i;
            for (i = 0; i < dArrEnumVals.Length; i++)
                if (dArrEnumVals[i] == dEnum)
                    return i;

            nmProjInfoCls.AddToLog("ConvertEnumToValOptim, unknown dEnum value. dEnum: " + dEnum.ToString(), false, null);
            return 0;
        }


        /// <summary>
        /// После десериализации, если значения, сериализованные в XML в версии 3.3.0.7 или выше, то такие
        /// свойства не считываются. Поэтому мы сбрасываем значения переменных в false и null
        /// </summary>
        /// <param name="enuDirection"></param>
        /// <param name="obj"></param>
        /// <param name="info"></param>
        /// <param name="context"></param>
        /// <param name="fi"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
        {
            // Acts only when deserializing and reading a field threw. Depending on the failing
            // field's name, it sets the enum flag to false or the enum values to null. Every path
            // returns false.
            if (nmSerializeDirection.Deserialize != enuDirection)
                return false;

            if (e == null)
                return false;


            if (fi.Name == "IsEnum")
            {
                this.IsEnum = false;
            } 
            else if (fi.Name == "dArrEnumVals")
            {
                this.dArrEnumVals = null;
            }
            return false;
        }

        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi)
        {
            return false;
        }
	}

	[Serializable()]
	public class nmInTaskParamInfoCln : nmCollectionBaseSerializable, ISerializable
	{
        static protected string csParamIdPrefix = nmSharedConst.nmParamIdPrefix.In.ToString();
		public nmInTaskParamInfoCln() : base() { }

		protected nmInTaskParamInfoCln(SerializationInfo info, StreamingContext context)
			: this()
		{
			Deserialize(this, info, context, null);
		}
		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Serialize(this, info, context, null);
		}

        public override void OnDeserialization()
        {
        }

		#endregion
		#region Общие вещи по коллекции

        /// <summary>
        /// Counts elements whose IsEnum property is true, so Dependent parameters are never counted
        /// even if their flag was set.
        /// </summary>
        public int GetEnumCount()
        {
            int c = 0;
            for (int i = 0; i < this.Count; i++)
                if (this.Item(i).IsEnum)
                    c++;

            return c;
        }

		public bool CheckBounds(int iIndex)
		{ return nmListHelper.CheckBounds(this.List, iIndex); }

        public int Add(nmInTaskParamInfo p)
		{ return this.List.Add(p); }

        public void InsertAt(int iIndex, nmInTaskParamInfo p)
		{ this.List.Insert(iIndex, p); }
		
		public nmInTaskParamInfo AddNew()
		{ return this.Item(this.Add(new nmInTaskParamInfo())); }

		public nmInTaskParamInfo Item(int iIndex)
		{ return (nmInTaskParamInfo)nmListHelper.Item(this.List, iIndex); }

		/// <summary>
		/// Uses the RefID lookup below and returns the first match, or null when IndexOf gives -1.
		/// </summary>
		public nmInTaskParamInfo Item(uint uiRefID)
		{
			int iIndex = this.IndexOf(uiRefID);
			if (iIndex >= 0)
				return this.Item(iIndex);
			return null;
		}

		/// <summary>
		/// Linear scan that returns the first position with a matching RefID. Duplicate RefIDs
		/// after the first are never found.
		/// </summary>
		public int IndexOf(uint uiRefID)
		{
			for (int i = 0; i < Count; i++)
				if (uiRefID == Item(i).RefID)
					return i;
			return -1;
		}

		/// <summary>
		/// Отдает индекс объекта
		/// </summary>
		/// <param name="nmtiItem">объект для которого надлежит вернуть индекс</param>
		public new int IndexOf(nmInTaskParamInfo nmtiItem)
		{ return this.List.IndexOf(nmtiItem); }

		public nmInTaskParamInfoCln CreateCopy()
		{
			nmInTaskParamInfoCln nmitpicResult = new nmInTaskParamInfoCln();
			foreach (nmInTaskParamInfo nmitpiItem in this)
				nmitpicResult.Add(nmitpiItem.CreateCopy());
			return nmitpicResult;
		}

		/// <summary>
		/// Создает коллекцию (для более удобного использования индексов в коллекциях).
		/// </summary>
		/// <param name="iNullElemCount"></param>
		public void CreateEmptyElemCollection(int iNullElemCount)
		{
			// As in the output collection, this appends default descriptors, here Dependent with
			// LimitTop 1 and Formula "0", to reserve positions that SetItem fills later.
			for (int i = 0; i < iNullElemCount; i++)
				this.List.Add(new nmInTaskParamInfo());
		}

		public void SetItem(int iIndex, nmInTaskParamInfo nmtiItem)
		{
			// The CollectionBase indexer throws ArgumentOutOfRangeException for an index outside
			// 0..Count-1, so positions must already exist, for example from
			// CreateEmptyElemCollection.
			this.List[iIndex] = nmtiItem;
		}
		#endregion
	}

}
