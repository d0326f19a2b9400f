// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    // Image indices of the model tree icons.
    public static class nmTvModelIcon
    {
        public const int ciImgIndexArrayOut = 0;
        public const int ciImgIndexBash = 1;
        public const int ciImgIndexConnectionAPI = 2;
        public const int ciImgIndexCreoParametric = 3;
        public const int ciImgIndexDataFileGeomIn = 4;
        public const int ciImgIndexDataFileGeomOut = 5;
        public const int ciImgIndexDataFileGeomTransfer = 6;
        public const int ciImgIndexDataFileSafe = 7;
        public const int ciImgIndexFileDatIn = 8;
        public const int ciImgIndexFileDatOut = 9;
        public const int ciImgIndexFileExe = 10;
        public const int ciImgIndexFileTransfer = 11;
        public const int ciImgIndexIronPython = 12;
        public const int ciImgIndexKOMPAS3D = 13;
        public const int ciImgIndexLoop = 14;
        public const int ciImgIndexLoopBackAncor = 15;
        public const int ciImgIndexMATLAB = 16;
        public const int ciImgIndexMathcad = 17;
        public const int ciImgIndexModel = 18;
        public const int ciImgIndexModelANSYS = 19;
        public const int ciImgIndexModelANSYSLinux = 20;
        public const int ciImgIndexModelFlow3D = 21;
        public const int ciImgIndexModelFlowVision = 22;
        public const int ciImgIndexModelMicrosoftExcel = 23;
        public const int ciImgIndexModelSolidWorks = 24;
        public const int ciImgIndexNX = 25;
        public const int ciImgIndexParamIn = 26;
        public const int ciImgIndexParamInText = 27;
        public const int ciImgIndexParamInTransferSource = 28;
        public const int ciImgIndexParamOut = 29;
        public const int ciImgIndexParamOutText = 30;
        public const int ciImgIndexParamOutTransferSource = 31;
        public const int ciImgIndexParamTransferFromArrayOut = 32;
        public const int ciImgIndexParamTransferFromIn = 33;
        public const int ciImgIndexParamTransferFromOut = 34;
        public const int ciImgIndexPython = 35;
        public const int ciImgIndexRoot = 36;
        public const int ciImgIndexRootSafeFiles = 37;
    }
}
