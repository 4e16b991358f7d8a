using System;
using Global.Args;
using CyneRex.InterfacesLibrary.Enums.Browser;
using CyneRex.InterfacesLibrary.Enums.Integration;

namespace CyneRex.CommandCenter.Classes
{
	public class BrowserLaunchSettings
	{
		public BrowserLaunchSettings(BrowserType browserType)
		{
			BrowserType = browserType;
		}

		public BrowserType BrowserType { get; private set; }
	}

	public sealed class WithoutBrowserBrowserLaunchSettings : BrowserLaunchSettings
	{
		/// <summary>
		/// Defaults to true, so a profile is used unless this is turned off.
		/// </summary>
		public bool UseProfile { get; set; } = true;


		public WithoutBrowserBrowserLaunchSettings() : base(BrowserType.WithoutBrowser)
		{
		}
	}

	public sealed class IntegratedBrowserLaunchSettings : BrowserLaunchSettings
	{
		public IntegrationProfileId IntegrationProfileId { get; set; }

		public IntegrationProxyOptions ProxyOptions { get; set; }

		public IntegratedBrowserLaunchSettings(BrowserType browserType) : base(browserType)
		{
		}
	}

	/// <summary>
	/// Настройки запуска браузера.
	/// </summary>
	public static class BrowserLaunchSettingsFactory
	{
		/// <summary>
		/// Создает настройки запуска браузера.
		/// </summary>
		/// <param name="browserType">Тип браузера, производные настройки от <see cref="BrowserLaunchSettings"/> зависят от данного параметра.</param>
		public static BrowserLaunchSettings Create(BrowserType browserType)
		{
			// ConnectTo and any unlisted type throw ArgumentException here, so
			// ConnectToBrowserLaunchSettings has to be constructed directly. The built-in and
			// integrated branches keep the passed type.
			return browserType switch
			{
				BrowserType.WithoutBrowser => new WithoutBrowserBrowserLaunchSettings(),
				BrowserType.Chromium or BrowserType.CefSharp or BrowserType.Gecko or BrowserType.AndroidEmulator or
					BrowserType.Undetected_Chromedriver => new BuiltInBrowserLaunchSettings(browserType),
				BrowserType.Integrated => new IntegratedBrowserLaunchSettings(browserType),
				_ => throw new ArgumentException("Wrong browser type", nameof(browserType)),
			};
		}
	}

	/// <summary>
	/// Connect to a specific browser by its debugging or DevTools WebSocket URL / CDP or WebDriverW3C.
	/// </summary>
	public sealed class ConnectToBrowserLaunchSettings : BrowserLaunchSettings
	{
		public ConnectToBrowserLaunchSettings() : base(BrowserType.ConnectTo)
		{
		}

		/// <summary>
		/// Browser service debugging port or the full WebSocket address.<br/>
		/// If a WebSocket URL is specified, the Port will be calculated automatically,
		/// otherwise, the default setting is taken.
		/// Example: 7771:: or ws://localhost:7771/<br/>
		/// Required for <see cref="CyneRex.InterfacesLibrary.Enums.Browser.BrowserType.ConnectTo"/>.
		/// </summary>
		public string WsConnectionString { get; set; }
	}

	/// <summary>
	/// <see cref="BrowserLaunchSettings"/> to <see cref="InstanceStartParamsEventArgs"/> mapper.
	/// </summary>
	internal static class BrowserLaunchSettingsMapper
	{
		/// <summary>
		/// Checks for subclasses first, so a plain BrowserLaunchSettings only falls through to the
		/// bare result at the end.
		/// </summary>
		public static InstanceStartParamsEventArgs Map(BrowserLaunchSettings launchSettings)
		{
			if (launchSettings is WithoutBrowserBrowserLaunchSettings withoutBrowserBrowserLaunchSettings)
			{
				return new InstanceStartParamsEventArgs
				{
					Type = withoutBrowserBrowserLaunchSettings.BrowserType,
					UseProfile = withoutBrowserBrowserLaunchSettings.UseProfile
				};
			}

			if (launchSettings is BuiltInBrowserLaunchSettings builtInBrowserLaunchSettings)
			{
				// Backslashes become forward slashes inside the quoted argument. Example: C:\p\x
				// yields --exact-profile-dir="C:/p/x".
				var specialArguments = string.IsNullOrEmpty(builtInBrowserLaunchSettings.CachePath)
					? ""
					: "--exact-profile-dir=\"" + builtInBrowserLaunchSettings.CachePath.Replace("\\", "/") + "\"";

				return new InstanceStartParamsWithArgsEventArgs
				{
					Type = builtInBrowserLaunchSettings.BrowserType,
					CmdArguments = builtInBrowserLaunchSettings.BrowserArgs,
					SpecialArguments = specialArguments,
					UsePrevBrowserArguments = string.IsNullOrEmpty(builtInBrowserLaunchSettings.BrowserArgs) &&
											  !string.IsNullOrEmpty(builtInBrowserLaunchSettings.CachePath),
					ConvertProfileFolder = builtInBrowserLaunchSettings.ConvertProfileFolder,
					UseProfile = builtInBrowserLaunchSettings.UseProfile,
				};
			}

			if (launchSettings is IntegratedBrowserLaunchSettings integratedBrowserLaunchSettings)
			{
				// IntegrationProfileId must be non-null here because it is dereferenced without a
				// check. Null ProxyOptions stays null.
				return new InstanceStartParamsWithIntegrationEventArgs
				{
					Type = integratedBrowserLaunchSettings.BrowserType,
					ProfileId = integratedBrowserLaunchSettings.IntegrationProfileId.ProfileId,
					WorkspaceId = integratedBrowserLaunchSettings.IntegrationProfileId.WorkspaceId,
					ProxyOptions = integratedBrowserLaunchSettings.ProxyOptions is { } proxyOptions
						? new global::Global.Args.IntegrationProxyOptions
						{
							ProxyOverride = proxyOptions.ProxyOverride,
							ProxyUsageKind = proxyOptions.ProxyUsageKind
						}
						: null
				};
			}

			if (launchSettings is ConnectToBrowserLaunchSettings connectToBrowserLaunchSettings)
			{
				return new InstanceStartParamsWithConnectionStringEventArgs
				{
					Type = connectToBrowserLaunchSettings.BrowserType,
					WsConnectionString = connectToBrowserLaunchSettings.WsConnectionString
				};
			}

			return new InstanceStartParamsEventArgs
			{
				Type = launchSettings.BrowserType,
			};
		}
	}

	public class IntegrationProfileId
	{
		public string ProfileId { get; set; }

		/// <summary>
		/// Workspace id.
		/// </summary>
		public string WorkspaceId { get; set; }
	}

	public class IntegrationProxyOptions
	{
		public IntegrationProxyUsageKind ProxyUsageKind { get; set; }

		public string ProxyOverride { get; set; }
	}

	/// <summary>
	/// Polling strategy for waiting until a browser page reaches a state.
	/// </summary>
	public static class PageStateWait
	{
		public const int InitialPollMs = 100;
		public const int MaxPollMs = 1000;
		public const int SettleMs = 200;

		/// <summary>
		/// Doubles the previous interval up to MaxPollMs, and any value of zero or below starts at
		/// InitialPollMs. Example sequence: 0 → 100 → 200 → 400 → 800 → 1000 → 1000.
		/// </summary>
		public static int NextPollMs(int previousPollMs)
		{
			if (previousPollMs <= 0)
			{
				return InitialPollMs;
			}

			int next = previousPollMs * 2;
			return next < MaxPollMs ? next : MaxPollMs;
		}

		/// <param name="isReady">Predicate evaluated against the current page state.</param>
		/// <param name="budgetMs">Total time budget. Zero or negative performs a single evaluation.</param>
		/// <param name="sleep">Wall-clock sleep; injected so the logic stays unit-testable.</param>
		public static bool Until(Func<bool> isReady, int budgetMs, Action<int> sleep)
		{
			return Until(isReady, budgetMs, SettleMs, sleep);
		}

		/// <param name="isReady">Predicate evaluated against the current page state.</param>
		/// <param name="budgetMs">Total time budget. Zero or negative performs a single evaluation.</param>
		/// <param name="settleMs">Quiet period re-checked after the first positive evaluation.</param>
		/// <param name="sleep">Wall-clock sleep; injected so the logic stays unit-testable.</param>
		public static bool Until(Func<bool> isReady, int budgetMs, int settleMs, Action<int> sleep)
		{
			if (isReady == null)
			{
				throw new ArgumentNullException(nameof(isReady));
			}
			if (sleep == null)
			{
				throw new ArgumentNullException(nameof(sleep));
			}

			if (budgetMs <= 0)
			{
				return isReady();
			}

			int waited = 0;
			int pollMs = 0;
			bool ready = isReady();

			while (true)
			{
				if (ready)
				{
					if (settleMs <= 0)
					{
						return true;
					}

					sleep(settleMs);
					waited += settleMs;

					// A positive second reading confirms the transition; restart polling on a negative one.
					if (isReady())
					{
						return true;
					}

					// A failed confirmation drops back into normal polling, but the backoff
					// interval is not reset.
					ready = false;
				}

				if (waited >= budgetMs)
				{
					return false;
				}

				pollMs = NextPollMs(pollMs);
				// Clipping the last slice keeps the total polled time from going past budgetMs.
				int sliceMs = Math.Min(pollMs, budgetMs - waited);
				sleep(sliceMs);
				waited += sliceMs;
				ready = isReady();
			}
		}

		public static bool Until(Func<bool> isReady, int budgetMs)
		{
			return Until(isReady, budgetMs, System.Threading.Thread.Sleep);
		}
	}
}
