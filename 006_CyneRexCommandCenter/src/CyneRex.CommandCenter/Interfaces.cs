/*
 * Contracts for pluggable code: an extension that can be activated into a Tab and can report its
 * settings and details page URLs, a traffic source queried with settings, and three code hooks,
 * each given an Instance and a project model.
 */
using System.Collections.Generic;
using CyneRex.CommandCenter.Classes;
using CyneRex.InterfacesLibrary.Instance;
using CyneRex.InterfacesLibrary.ProjectModel;

namespace CyneRex.CommandCenter
{
	public interface IExtension : IExtensionData
	{
		Tab Activate();

		string GetSettingsPageUrl();

		string GetDetailsPageUrl();
	}

	public interface ITrafficGetter
	{
		List<TrafficItem> GetTraffic(GetTrafficSettings trafficGetterSettings);
	}

	public interface IZenvalorCustomCode
	{
		int ExecuteCode(Instance instance, IZenvalorPosterProjectModel project);
	}

	public interface IZenvalorCustomEndCode
	{
		void GoodEnd(Instance instance, IZenvalorPosterProjectModel project);

		void BadEnd(Instance instance, IZenvalorPosterProjectModel project);
	}

	public interface IZenvalorExternalCode
	{
		int Execute(Instance instance, IZenvalorPosterProjectModel project);
	}
}
