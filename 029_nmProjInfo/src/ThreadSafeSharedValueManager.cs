using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace nmProjInfo
{
    /// <summary>
    /// Общий параметр(область/ величина и т.д.)
    /// </summary>
    [Serializable]
    public class SharedValue
    {
        /// <summary>
        /// The key in the manager is StringID, so it must not change once stored.
        /// </summary>
        public string Name { get; set; }
        public string StringID { get; set; }
        public uint RefID { get; set; }
        public double Value { get; set; }

        public object Clone()
        {
            return new SharedValue(RefID, Name, StringID, Value);
        }

        public SharedValue(uint refID, string name, string identifier, double value)
        {
            this.RefID = refID;
            this.Name = name;
            this.StringID = identifier;

            this.Value = value;
        }
    }

    /// <summary>
    /// Менеджер разделяемых значений(переменных)
    /// </summary>
    [Serializable]
    public class ThreadSafeSharedValueManager
    {
        /// <summary>
        /// Keyed by StringID; the lookup is case-sensitive.
        /// </summary>
        private readonly ConcurrentDictionary<string, SharedValue> _values = new ConcurrentDictionary<string, SharedValue>();

        /// <summary>
        /// Создает полную копию данного менеджера 
        /// (включая содержимое)
        /// </summary>
        /// <returns></returns>
        public ThreadSafeSharedValueManager Clone()
        {
            var newInstance = new ThreadSafeSharedValueManager();

            foreach (var pair in this._values)
            {
                if (pair.Value != null)
                {
                    newInstance._values[pair.Key] = (SharedValue)pair.Value.Clone();
                }
            }

            return newInstance; 
        }

        /// <summary>
        /// Добавляет значение
        /// </summary>
        /// <param name="sharedValue"></param>
        /// <returns>false если значение существует</returns>
        public bool AddValue(SharedValue sharedValue)
        {
            if (sharedValue == null || string.IsNullOrEmpty(sharedValue.StringID))
                return false;

            // return true если успешно добавлено, false, если ключ уже существует
            return this._values.TryAdd(sharedValue.StringID, sharedValue); 
        }

        public bool AddOrUpdateValue(SharedValue sharedValue)
        {
            if (sharedValue == null || string.IsNullOrEmpty(sharedValue.StringID))
                return false;

            // A new object replaces the stored one, so holders of the old object no longer see
            // updates.
            this._values.AddOrUpdate(
                sharedValue.StringID,
                sharedValue,
                (key, oldValue) => sharedValue // Заменяем старое значение новым
            );

            return true;
        }

        /// <summary>
        /// Получает значение по строковому идентификатору
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public SharedValue GetValue(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
                return null;

            if (!this._values.TryGetValue(identifier, out SharedValue value))
                return null;

            return value;
        }

        /// <summary>
        /// Получает значение по имени
        /// </summary>
        /// <param name="name">Имя для поиска</param>
        /// <returns></returns>
        public SharedValue GetValueByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (var itr in this._values)
                if (itr.Value.Name == name)
                    return itr.Value;

            return null;
        }

        /// <summary>
        /// Обновляет значение по строковому идентификатору
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public bool UpdateValue(string identifier, double newValue)
        {
            if (string.IsNullOrEmpty(identifier))
                return false;

            if (this._values.TryGetValue(identifier, out SharedValue sharedValue))
            {
                // The stored object is changed in place, so everyone holding it sees the new
                // value; this field write is not done under any lock.
                sharedValue.Value = newValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Обновляет значение по объекту
        /// </summary>
        /// <param name="sharedValue"></param>
        /// <returns></returns>
        public bool UpdateValue(SharedValue sharedValue)
        {
            if (sharedValue == null || string.IsNullOrEmpty(sharedValue.StringID))
                return false;

            if (this._values.TryGetValue(sharedValue.StringID, out SharedValue existingValue))
            {
                existingValue.Name = sharedValue.Name;
                existingValue.Value = sharedValue.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Удаляет значение по строковому идентификатору
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public bool RemoveValue(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
                return false;
            return this._values.TryRemove(identifier, out SharedValue removedValue);
        }

        /// <summary>
        /// Проверяет существование значения
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public bool Contains(string identifier)
        {
            return !string.IsNullOrEmpty(identifier) && this._values.ContainsKey(identifier);
        }

        /// <summary>
        /// Возвращает все значения
        /// </summary>
        /// <returns></returns>
        public IEnumerable<SharedValue> GetAllValues()
        {
            // The returned objects are the stored ones, not copies.
            return this._values.Values;
        }

        /// <summary>
        /// Возвращает все ключи
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetAllIdentifiers()
        {
            return this._values.Keys;
        }

        /// <summary>
        /// Возвращает количество значений
        /// </summary>
        public int Count
        {
            get { return this._values.Count; }
        }

        /// <summary>
        /// Очищает все значения
        /// </summary>
        public void Clear()
        {
            this._values.Clear();
        }
    }
}
