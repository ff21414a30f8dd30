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

	internal static System.Drawing.Bitmap BitmapResource01()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512549), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource02()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512575), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource03()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512524), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource04()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512541), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource05()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336513004), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource06()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336513022), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource07()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336513011), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource08()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512989), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource09()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512978), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource10()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512935), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource11()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512955), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource12()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512908), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource13()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512897), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource14()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512918), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource15()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512871), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource16()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512891), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource17()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512841), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource18()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512834), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource19()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512849), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource20()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512800), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource21()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512819), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource22()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512772), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}

	internal static System.Drawing.Bitmap BitmapResource23()
	{
		object @object = GetResourceManager().GetObject(StringTable.GetString(1336512794), resourceCulture);
		return (System.Drawing.Bitmap)@object;
	}
}
