/*
 * Defines three attached WPF properties, IsChecked, ImageName and TextColor, with static get and
 * set wrappers. These let XAML and code attach a check state, an image name and a text brush to
 * any DependencyObject, such as the tree items.
 */
using System;
using System.Windows;
using System.Windows.Media;


namespace SystemMonitorII.SimpleBackup
{
	public static class MyTreeViewItemProperty
	{
        #region Declarations
        public static readonly System.Windows.DependencyProperty IsCheckedProperty;
		public static readonly System.Windows.DependencyProperty ImageNameProperty;
		public static readonly System.Windows.DependencyProperty TextColorProperty;
        #endregion
		
        #region Properties
        // nastaveni vlatnosti v XAML kodu
		static MyTreeViewItemProperty()
		{
			// IsChecked defaults to false and TextColor to a black brush, and both are marked
			// AffectsRender so a change triggers a redraw. ImageName defaults to an empty string.
			IsCheckedProperty = DependencyProperty.RegisterAttached("IsChecked", typeof(Boolean), typeof(MyTreeViewItemProperty), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
			ImageNameProperty = DependencyProperty.RegisterAttached("ImageName", typeof(String), typeof(MyTreeViewItemProperty), new UIPropertyMetadata(String.Empty));
            TextColorProperty = DependencyProperty.RegisterAttached("TextColor", typeof(SolidColorBrush), typeof(MyTreeViewItemProperty), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black), FrameworkPropertyMetadataOptions.AffectsRender));
		} 
        #endregion

        #region Methods

		/// <summary>
		/// The cast relies on the stored value being a bool, which the registered Boolean type and
		/// false default provide.
		/// </summary>
		public static bool GetIsChecked(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsCheckedProperty);
		}

		public static void SetIsChecked(DependencyObject obj, bool value)
		{
			obj.SetValue(IsCheckedProperty, value);
		}

		public static string GetImageName(DependencyObject obj)
		{
			return (string)obj.GetValue(ImageNameProperty);
		}

		public static void SetImageName(DependencyObject obj, string value)
		{
			obj.SetValue(ImageNameProperty, value);
		}

        public static void SetTextColor(DependencyObject obj, SolidColorBrush value)
		{
			obj.SetValue(TextColorProperty, value);
		} 
        #endregion
        
    }
}
