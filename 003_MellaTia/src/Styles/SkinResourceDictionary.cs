/*
 * Resource dictionary that loads its Source from the bright or the dark URI, according to
 * App.Skin. Changing either URI re-evaluates the choice. A null choice, or one equal to the
 * current Source, leaves the loaded resources alone.
 */
using MellaTia.Models.Enums;
using System;
using System.Windows;

namespace MellaTia.Styles
{
	public class SkinResourceDictionary : ResourceDictionary
	{
		public Uri BrightSource
		{
			get
			{
				return brightSource;
			}
			set
			{
				if (brightSource == value)
				{
					return;
				}
				brightSource = value;
				UpdateSource();
			}
		}

		public Uri DarkSource
		{
			get
			{
				return darkSource;
			}
			set
			{
				if (darkSource == value)
				{
					return;
				}
				darkSource = value;
				UpdateSource();
			}
		}

		public void UpdateSource()
		{
			Uri SourceToSet = (App.Skin == Skin.Bright) ? BrightSource : DarkSource;
			if ((SourceToSet != null) && (Source != SourceToSet))
			{
				Source = SourceToSet;
			}
		}

		private Uri brightSource;
		private Uri darkSource;
	}
}
