[System.Diagnostics.DebuggerNonUserCode]
[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
internal sealed class ImageResources
{
	private static System.Resources.ResourceManager resourceManager;

	private static System.Globalization.CultureInfo resourceCulture;

	internal ImageResources()
	{
	}

	internal static System.Resources.ResourceManager GetResourceManager()
	{
		if (object.ReferenceEquals(ImageResources.resourceManager, null))
		{
			System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(StringTable.GetString(1336512629), typeof(ImageResources).Assembly);
			ImageResources.resourceManager = resourceManager;
		}
		return ImageResources.resourceManager;
	}

	internal static System.Globalization.CultureInfo GetCulture()
	{
		return resourceCulture;
	}

	internal static void SetCulture(System.Globalization.CultureInfo cultureInfo)
	{
		resourceCulture = cultureInfo;
	}

	internal static System.Drawing.Bitmap ExpandImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512549), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap MatchCaseOffImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512575), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap MatchCaseOnImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512524), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap CollapseLeftImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512541), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap ExpandRightImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336513004), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap PreviewOpenImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336513022), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap HomeImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336513011), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource08()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512989), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap SearchDetailsOpenImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512978), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap CollapseImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512935), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap SearchDetailsClosedImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512955), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap NextImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512908), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap ConnectorTypeImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512897), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap ChartLayoutImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512918), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap TileImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512871), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource16()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512891), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap PreviousImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512841), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap PreviewGripImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512834), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap FullScreenImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512849), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap ExitFullScreenImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512800), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap PreviewClosedImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512819), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap HighlightAllImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512772), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap WideViewImage()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512794), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}
}
