using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Windows.Forms;

namespace nmShared
{
    /// <summary>
    /// Обработчик операций сериализации
    /// </summary>
    public interface InmSerializeHelperSite
    {
        /// <summary>
        /// Вызывается перед операцией сериализации
        /// </summary>
        bool BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
                                      System.Runtime.Serialization.StreamingContext context, FieldInfo fi);

        /// <summary>
        /// Вызывается после операции сериализации
        /// </summary>
        bool AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
                                 System.Runtime.Serialization.StreamingContext context, FieldInfo fi, Exception e);
    }

    /// <summary>
    /// Направление выполнения
    /// </summary>
    public enum nmSerializeDirection
    {
        /// <summary>
        /// Сериализация в поток
        /// </summary>
        Serialize=0,
        
        /// <summary>
        /// Десериализация поток
        /// </summary>
        Deserialize=1,
    }
}
