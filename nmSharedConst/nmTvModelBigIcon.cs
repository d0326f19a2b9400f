// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    // Image indices of the big model icons.
    public static class nmTvModelBigIcon
    {
        public const int ciImgIndexBash = 0;
        public const int ciImgIndexConnectionAPI = 1;
        public const int ciImgIndexCreoParametric = 2;
        public const int ciImgIndexIronPython = 3;
        public const int ciImgIndexKOMPAS3D = 4;
        public const int ciImgIndexLoop = 5;
        public const int ciImgIndexMATLAB = 6;
        public const int ciImgIndexMathcad = 7;
        public const int ciImgIndexModel = 8;
        public const int ciImgIndexModelANSYS = 9;
        public const int ciImgIndexModelANSYSLinux = 10;
        public const int ciImgIndexModelFlow3D = 11;
        public const int ciImgIndexModelFlowVision = 12;
        public const int ciImgIndexModelMicrosoftExcel = 13;
        public const int ciImgIndexModelSolidWorks = 14;
        public const int ciImgIndexNX = 15;
        public const int ciImgIndexPython = 16;
    }
}
