namespace nmProjInfo
{
    /// <summary>
    /// Для передачи по IPC вне делегата PlmTableDlgUpdate:
    /// Удобно потому, что объекты не PlmLoin.Param выгружать не надо;
    /// Эту структуру куда угодно можно передавать.
    /// </summary>
    public class PlmInitialParameter : PlmLout.Param.Data
    {
        public PlmInitialParameter() { }
        /// <summary>
        /// Bounds stay typed as object, so null or text survives the IPC transfer until
        /// PlmParameter converts it to double.
        /// </summary>
        public PlmInitialParameter(object maxValue, string measureDesignation, string measureID, object negative, object positive, object value) : this()
        {
            MaxValue = maxValue;
            MeasureDisignation = measureDesignation;
            MeasureID = measureID;
            Negative = negative;
            Positive = positive;
            Value = value;
        }
        public PlmInitialParameter(PlmLout.Param.Data p) : this(p.MaxValue, p.MeasureDisignation, p.MeasureID, p.Negative, p.Positive, p.Value)
        { }
    }
}
