using static nmGraphs.iosoGraphUnionCtl;
using nmGrid;
using nmProjInfo;
using nmShared;
using System;
using System.Collections.Generic;

namespace nmGraphs
{
    /// <summary>
    /// Carries a settings object from the dialog that edits it to the plot windows that apply it.
    /// </summary>
    public delegate void nmEventHandlerGraphSettings(object sender, nmGraphSettings graphSetting);
    public delegate void nmEventHandlerNeedUpdatePlot(object sender);
    /// <summary>
    /// Passes the project data together with the parameters to show, so receivers draw only the
    /// visible subset.
    /// </summary>
    public delegate void nmEventHandlerSetProjInfo(object sender, nmProjInfoCls projInfo, GraphParam[] visibleParamList);

    public delegate void nmEventHandlerSelectedChanged(object sender);


    /// <summary>
    /// Событие перед закрытием окна построения графика
    /// </summary>
    public delegate void nmEventHandlerBeforeClose(object sender, bool bIsCancel);



    /// <summary>
    /// Точечное событие применения свойств графика
    /// </summary>
    public delegate void nmEventHandlerApplyGraphProp(object sender, nmGraph1 m_gbXYData, nmGraph2 m_gbHistData, nmGraph3 gbCritData, GraphType gtNewMode, Boolean applyToAll);

    /// <summary>
    /// Raised when a plot switches to another graph type; the new type is the only payload.
    /// </summary>
    public delegate void nmEventHandlerOnGraphModeChange(object sender, GraphType gtNewMode);

    public delegate void nmEventHandlerOnSetMarkParamsToAllGraph(object sender, List<MarkParam> MarkParams);
    /// <summary>
    /// Passes the index of the point chosen on an XY graph.
    /// </summary>
    public delegate void nmEventHandlerOnGraphXYSelPoint(object sender, int iSelIndex);

    /// <summary>
    /// Событие при необходимости перерисовать матрицу
    /// </summary>
    public delegate void nmEventHandlerOnMatrixRepaintNeed(object sender, int paramIndexX, int paramIndexY, bool bIsXYGrph);

    /// <summary>
    /// Событие при необходимости выбрать в Matrix точку перед перерисовкой
    /// </summary>
    public delegate bool nmEventHandlerOnMatrixChoiceCurrentGraph(object sender, int paramIndexX, int paramIndexY, bool bIsXYGrph);

    /// <summary>
    /// Событие при необходимости показать маркер XY Matrix
    /// </summary>
    public delegate void nmEventHandlerOnMatrixShowCurrentXY(object sender, double iXVal, double iYVal, bool bShowXY);

    /// <summary>
    /// Событие показать Tooltip XY Matrix для заданной точки
    /// </summary>
    public delegate void nmEventHandlerOnMatrixShowXYToolTip(object sender, nmBasePlot grpTTip, bool bShowTTip);

    /// <summary>
    /// Handlers return the text for the graph, so with several subscribers only the last handler's
    /// result reaches the caller.
    /// </summary>
    public delegate string nmEventHandlerOnRequestGraphString(object sender);

    public delegate void nmEventHandlerOnChangeDataSetType(object sender, nmGraphDataSetType dataSetType);

    /// <summary>
    /// Событие при инициализации стадии прорисовки матрицы графиков
    /// </summary>
    public delegate void nmEventHandlerOnDrawMatrixProgress(object sender, int iCurrent, int iMax, string sStadyDesc);

    /// <summary>
    /// Событие перед прорисовкой матрицы графиков
    /// </summary>
    public delegate void nmEventHandlerOnBeforeDrawMatrix(object sender);

    /// <summary>
    /// Событие после прорисовки матрицы графиков
    /// </summary>
    public delegate void nmEventHandlerOnAfterDrawMatrix(object sender);

    /// <summary>
    /// Событие при нажатии кнопки следующего графика
    /// </summary>
    public delegate bool nmEventHandlerOnNextPress();

    /// <summary>
    /// Событие при нажатии кнопки Предыдущего графика
    /// </summary>
    public delegate bool nmEventHandlerOnPrevPress();

    /// <summary>
    /// The flag says whether the changed properties go to every graph or only to the sender's
    /// graph.
    /// </summary>
    public delegate void nmEventHandlerOnGraphPropChanged(object sender, bool applyToAll);

    public delegate void nmEventHandlerSettingChanged(object sender, String name);

    /// <summary>
    /// The name picks the change to apply and the params array holds its values; handlers must
    /// agree on the order and types.
    /// </summary>
    public delegate void nmEventHandlerGraphPatch(object sender, String name, params object[] parameters);
    /// <summary>
    /// Событие запроса фильтра
    /// </summary>
    public delegate void nmEventHandlerOnShowFilter(object sender);

    /// <summary>
    /// Событие запроса отфильтрованнного грида
    /// </summary>
    public delegate nmGridCtl nmEventHandlerOnRequestFilterGrid(object sender);

}

namespace nmGraphs.GraphsDlgs
{
    /// <summary>
    /// Событие при окончательном обновлении свойств заливки
    /// </summary>
    public delegate void nmEventHandlerAfterFillPropUpdated(object sender);

    /// <summary>
    /// Событие при окончательном обновлении свойств линии графика
    /// </summary>
    public delegate void nmEventHandlerAfterLinePropUpdated(object sender);
}
