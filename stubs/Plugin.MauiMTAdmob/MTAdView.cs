// Stand-in for Plugin.MauiMTAdmob (Controls.MTAdView, Extra.BannerSize, UseMauiMTAdmob): an AdMob banner. It holds its
// ad unit id and size and never loads or shows an ad.
namespace Plugin.MauiMTAdmob.Extra
{
    /// <summary>The size of a banner ad.</summary>
    public enum BannerSize
    {
        /// <summary>320x50.</summary>
        Banner,

        /// <summary>The full width, with a height that suits the device.</summary>
        AnchoredAdaptive,

        /// <summary>The standard size, as the statistics page names it.</summary>
        Standart,
    }
}

namespace Plugin.MauiMTAdmob.Controls
{
    using Plugin.MauiMTAdmob.Extra;

    /// <summary>A banner ad; here it stays empty.</summary>
    public class MTAdView : View
    {
        /// <summary>Bindable property of <see cref="AdsId"/>.</summary>
        public static readonly BindableProperty AdsIdProperty = BindableProperty.Create(nameof(AdsId), typeof(string), typeof(MTAdView), string.Empty);

        /// <summary>Bindable property of <see cref="AdSize"/>.</summary>
        public static readonly BindableProperty AdSizeProperty = BindableProperty.Create(nameof(AdSize), typeof(BannerSize), typeof(MTAdView), BannerSize.Banner);

        /// <summary>The AdMob ad unit id.</summary>
        public string AdsId
        {
            get => (string)GetValue(AdsIdProperty);
            set => SetValue(AdsIdProperty, value);
        }

        /// <summary>The size of the banner.</summary>
        public BannerSize AdSize
        {
            get => (BannerSize)GetValue(AdSizeProperty);
            set => SetValue(AdSizeProperty, value);
        }
    }
}

namespace Plugin.MauiMTAdmob
{
    /// <summary>Registers the ad plug-in with the app builder.</summary>
    public static class MauiMTAdmobExtensions
    {
        /// <summary>Registers the plug-in; no ad is ever loaded here.</summary>
        public static MauiAppBuilder UseMauiMTAdmob(this MauiAppBuilder builder) => builder;
    }
}
