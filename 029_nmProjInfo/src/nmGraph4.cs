using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using nmShared;

namespace nmProjInfo
{
	/// <summary>
	/// Summary description for nmGraph4.
	/// </summary>
	[Serializable]
	public class nmGraph4 : nmGraphBase, System.Runtime.Serialization.ISerializable
	{
		public uint ID;
		public string PictureFile;

		/// <summary>
		/// The identifier is not serialized, so it falls back to the invalid marker after loading
		/// until it is set again.
		/// </summary>
		[NonSerialized] private string _currentIdentifier = InvalidCurrentIdentifier;
		private string _prevPicPath = "";

		public nmGraph4 ()
		{
		} // end of public nmGraph4

		protected nmGraph4 (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: this ()
		{
		    nmSerializeHelper.Deserialize (this, info, context, null);
		}

		void System.Runtime.Serialization.ISerializable.GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
            nmSerializeHelper.Serialize(this, info, context, null);
		}

		public virtual bool AfterOperation (nmSerializeDirection enuDirection, object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
		{
		    // Acts only on a failed deserialization; if the ID field cannot be read, the ID is
		    // reset to 0 so the picture is searched for again by file name.
		    if (nmSerializeDirection.Deserialize != enuDirection || e == null)
		        return false;

		    if (fi.Name == "ID")
		        ID = 0;

		    return false;
		}

	    public string CurrentIdentifier
	    {
	        get { return _currentIdentifier; }
	        // Null or blank input is stored as the invalid marker, so the getter never returns an
	        // empty value.
	        set { _currentIdentifier = string.IsNullOrWhiteSpace(value) ? InvalidCurrentIdentifier : value; }
	    }
        #region Private methods
	    /// <summary>
		/// -»—”≈“ ‘≈ ”‘€ 
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rRealBox">ï…Ã…Ãœ ≤ “√œÚ›ŒÕ ‘ÕŒÕœÕ “⁄–  Œœ’«œ“ )--(®œÀ≈</param>
		protected Rectangle RecalcDrawRect(Graphics g, Rectangle rRealBox)
		{
			Rectangle RetVal = rRealBox;
            // € €«€ÕŸ … ”Õ€“≈Àœ≈‘ €
            int deltaX = (int)Math.Round ((double)RetVal.Width * 0.03);
            int deltaY = (int)Math.Round ((double)RetVal.Height * 0.03);
            RetVal.X += deltaX;
            RetVal.Width -= 2 * deltaX;
            RetVal.Y += deltaY;
            RetVal.Height -= 2 * deltaY;
            return RetVal;
		}

        /// <summary>
        /// Если указан только PictureFile, пытается найти пикчу в прикрепленных безопасных файлах
        /// (для совместимости с версиями оболочки до 3.0.10 и с модельными файлами, созданными до 3.0.10)
        /// а если указан, только ID - ищет PictureFile в прикрепленных безопасных файлах.
        /// </summary>
	    private void UpdatePictureFileSettings()
	    {
            try
            {
                if (nmProjInfoCls.ActiveProject == null)
                    return;

                // A zero ID with a file name is resolved to the ID of a safe file whose
                // destination matches, ignoring case; with no match the name is cleared. Otherwise
                // the name is always rebuilt from the ID, and cleared if nothing matches.
                if (0 == ID && PictureFile != null)
                {
                    foreach (nmModelInfo model in nmProjInfoCls.ActiveProject.Models)
                    {
                        foreach (nmModelSafeFileInfo safeFile in model.SafeFiles)
                        {
                            if (PictureFile.Equals(safeFile.Destination, StringComparison.InvariantCultureIgnoreCase))
                            {
                                ID = safeFile.ID;
                                // This break only leaves the inner loop; later models are still
                                // scanned, and a later match can overwrite the ID.
                                break;
                            }
                        }
                    }
                    if (ID == 0)
                        PictureFile = null;
                }
                else
                {
                    PictureFile = null;
                    foreach (nmModelInfo model in nmProjInfoCls.ActiveProject.Models)
                    {
                        foreach (nmModelSafeFileInfo safeFile in model.SafeFiles)
                        {
                            if (safeFile.ID == ID)
                            {
                                PictureFile = safeFile.Destination;
                                break;
                            }
                        }
                        if (PictureFile != null)
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Lookup errors are logged and drawing goes on with whatever settings are left.
                nmProjInfoCls.AddToLog("UpdatePictureFileSettings", ex, false);
            }
        }
        #endregion
        /// <summary>
        /// Возвращает True, если возможно, что файл по этому пути может быть изображением
        /// основываясь только на расширении имени файла.
        /// </summary>
        public static bool IsImageByExtension(string filePath)
        {
            string[] imageExtensions = new string[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tiff", ".tif", ".webp" };
            // A path with no extension gives an empty extension, which is not in the list.
            string ext = Path.GetExtension(filePath)?.ToLowerInvariant();
            return imageExtensions.Contains(ext);
        }
		#region Public methods
		//		===========================================================================
		/// <summary>
		/// 
		/// </summary>
		/// <param name="rRealBox">ï…Ã…Ãœ ≤ “√œÚ›ŒÕ ‘ÕŒÕœÕ “⁄–  Œœ’«œ“ )--(®œÀ≈</param>
		//		===========================================================================
		public void Draw(Graphics g, Rectangle rRealBox)
		{
            // The picture settings are resolved again on every draw, because the active project's
            // safe files can change.
            UpdatePictureFileSettings();

			// € » —¬ ƒ¿”¡€ €
			cnv.Init (rRealBox);

			FillBackGround (g, rRealBox);

			if (string.IsNullOrEmpty(PictureFile))
			    return;

            if (nmProjInfoCls.ActiveProject == null)
                return;

		    var path = nmModelSafeFileInfo.GetSafeFileDestinationFullPath(CurrentIdentifier, PictureFile);
            if ((_prevPicPath != path) && !File.Exists(path))
            {
                return;
            }

            if (!IsImageByExtension(path))
            {
                return;
            }

            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			// The bitmap is disposed at the end of the block, so the file is only held open while
			// drawing.
			using (Bitmap im = new Bitmap(path))
			{
				cnv.InitMinMaxVals(0, 0, im.Width, im.Height);
				RectangleF rf = new RectangleF();
				Size sz = im.Size;


				// Uniform scale so the whole image fits, then centred. Example: an 800x400 image
				// in a 400x400 box uses kf 0.5, giving 400x200 at Y 100. The offsets are added to
				// rRealBox.X and Y.
				float kf = Math.Min((float)rRealBox.Width/(float)sz.Width, (float)rRealBox.Height/(float)sz.Height);
				rf.Width = (int)((double)sz.Width * kf);
				rf.Height = (int)((double)sz.Height * kf);
				rf.X = rRealBox.X + ((float)rRealBox.Width - rf.Width)/2;
				rf.Y = rRealBox.Y + ((float)rRealBox.Height - rf.Height)/2;

				g.DrawImage(im, rf);
			}
		} // end of public void Draw(Graphics g, Rectangle rRealBox)

        public void ApplyTo(nmGraph4 target)
        {
            base.ApplyTo(target);
            target.PictureFile = PictureFile;
            target.CurrentIdentifier = CurrentIdentifier;
            target.ID = ID;
        }
		#endregion


        /// <summary>
        /// The marker contains characters not allowed in Windows paths, so it cannot match a real
        /// location.
        /// </summary>
        public static readonly string InvalidCurrentIdentifier = "Заведомо недопустимый путь: \"<>*!=?";
    } // end of public class nmGraph4 : nmGraphBase
}
