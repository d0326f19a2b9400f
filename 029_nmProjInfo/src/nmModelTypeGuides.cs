using System;

namespace nmProjInfo
{
	/// <summary>
    /// Типы моделей
	/// </summary>
	[Serializable]
    public class nmModelTypeGuides
	{
        /// <summary>
        /// Стандартная модель
        /// </summary>
        public static Guid standartModel = new Guid("0F5EFFF5-D8BC-4bdb-845D-217BAA6F08B9");
        /// <summary>
        /// solidworksModel
        /// </summary>
        public static Guid solidworksModel = new Guid("836D1A9B-3593-4600-96F7-DBB2844125F8");
        /// <summary>
        /// mcrsftExcelModel
        /// </summary>
        public static Guid mcrsftExcelModel = new Guid("04685359-A647-48bf-BC0E-F28C2C2A97D4");
        /// <summary>
        /// flowVisionModel
        /// </summary>
        public static Guid flowVisionModel = new Guid("EA83EDA9-0596-456c-9682-0768683601F0");
        /// <summary>
        /// Пакет CosmosWorks\SolidWorks 2010 (Win32).
        /// </summary>
        public static Guid solidworks2010Model = new Guid("C376D44B-74FF-4521-807D-C9C49D281B5B");
        /// <summary>
        /// ANSYS v12.1; x86; DLL (ANSYS, Inc.)
        /// </summary>
        public static Guid ANSYSModelW32 = new Guid("F89F6EF3-B157-4BA1-9622-E03339D1BA13");
        /// <summary>
        /// ANSYS v12.1; x64; DLL (ANSYS, Inc.)
        /// </summary>
        public static Guid ANSYSModelW64 = new Guid("F89F6EF3-B157-4BA1-9622-E03329D1BA43");
        /// <summary>
        /// ANSYS v12.1; x86; DLL (ANSYS, Inc.)
        /// </summary>
        public static Guid ANSYSModelL32 = new Guid("F89F6EF3-B157-4BA1-9622-E03339D1BB13");
        /// <summary>
        /// ANSYS v12.1; x64; DLL (ANSYS, Inc.)
        /// </summary>
        public static Guid ANSYSModelL64 = new Guid("F89F6EF3-B157-4BA1-9622-E03329D1BB43");
        /// <summary>
        /// Flow-3D V9.5 (Flow Science)
        /// </summary>
        public static Guid Flow3DModel = new Guid("A136CF97-708E-4952-A1A2-D3B5F318B779");
        /// <summary>
        /// SolidWorks 2012
        /// </summary>
        public static Guid solidworks2012Model = new Guid("C376D44B-74FF-4521-807D-C9C42D28135B");
         /// <summary>
        ///SW2013 
        /// </summary>
        public static Guid solidworks2013Model = new Guid("C376D43B-73FF-4521-802D-C9C12D28135B");
        /// <summary>
        /// Creo Parametric Prototype 2.0 Build M180 (32bit).
        /// </summary>
        public static Guid creo2Model = new Guid("86D3F0AF-A703-4C44-8C22-44E61F6548B5");
        /// <summary>
        /// Mathcad 15 x64
        /// </summary>
        public static Guid MathcadModel = new Guid("96D667F3-41FE-4D4F-9156-D39C75103D2A");
        /// <summary>
        /// SolidWorks 2014
        /// </summary>
        public static Guid solidworks2014Model = new Guid("BF7CDF24-58C5-41F0-950E-22359A46D67D");
        //new guide for SW2015
        public static Guid solidworks2015Model = new Guid("F2E2D3F2-ACBE-4CAA-B421-0A8519983BDB");
        /// <summary>
        /// SolidWorks 2016
        /// </summary>
        public static Guid solidworks2016Model = new Guid("F2E2D3F2-ACBE-4CAA-A421-0A8519383BDB");
        /// <summary>
        /// Solidworks2017
        /// </summary>
        public static Guid solidworks2017Model = new Guid("F2E2D3F2-ACCE-4CA1-A421-0A8519383BDB");
        /// <summary>
        /// Matlab setup module
        /// </summary>
        public static Guid MATLABSetupModule = new Guid("901E6F3F-D012-43A1-81B0-303F8EB106BC");
        /// <summary>
        /// MATLAB
        /// </summary>
        public static Guid MATLABModel = new Guid("8AC14A1D-AD1E-4D18-8E6F-27398376F65C");
        /// <summary>
        /// Loop
        /// </summary>
        public static Guid Loop = new Guid("FAF38829-9244-4BDC-9AEC-9442C3563AF4");
        /// <summary>
        /// Siemens NX
        /// </summary>
        public static Guid SiemensNXModel = new Guid("54EFC4EE-9240-42D6-8667-C53A0BB90C45");
        /// <summary>
        /// Solidworks 2018
        /// </summary>
        public static Guid solidworks2018Model = new Guid("{4636500E-884E-4430-A493-D775FAD61983}");
        //Solidworks 2019
        public static Guid solidworks2019Model = new Guid("{8CB77C6D-90F7-4609-B89C-45C8476FF535}");
        /// <summary>
        /// KOMPAS-3D
        /// </summary>
        public static Guid KOMPAS3DModel = new Guid("DFAC4739-EF72-43A0-BF58-D3FE78677375");
             
        /// <summary>
        /// IronPYTHON
        /// </summary>
        public static Guid IronPYTHONModel = new Guid("880B061B-12B2-4ABB-B649-119F70FC3F66");
        /// <summary>
        /// bash
        /// </summary>
        public static Guid bashModel = new Guid("34AC0E1A-2337-46E6-826F-54A3AC79B295");
        /// <summary>
        /// PYTHON
        /// </summary>
        public static Guid PYTHONModel = new Guid("48341832-FB38-498D-A1AB-AABAA125FF0C");
        /// <summary>
        /// Solidworks2023
        /// </summary>
        public static Guid solidworks2023Model = new Guid("{2F013019-6769-461D-B28D-CBE622556EBF}");
        /// <summary>
        /// Connection API
        /// </summary>
        public static Guid ConnectionAPIModel = new Guid("86EBB626-9174-48DA-81EA-649344B37024");
        /// <summary>
        /// Solidworks2025
        /// </summary>
        public static Guid solidworks2025Model = new Guid("{75305F0A-9F48-4874-8020-C77BF539D759}");
	}
}
