// Stand-in for the managed wrapper of the Platinum UPnP SDK, which no registry here serves.
// The real wrapper announces the renderer on the network and hands each control point's
// action to the renderer's handlers; this one keeps the renderer's state and announces nothing.
// The real library replaces it.
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 67, 414 // the real wrapper raises the events and serves the started host

namespace Platinum
{
    public class UPnP
    {
        private readonly List<MediaRenderer> m_DeviceHosts = new List<MediaRenderer>();
        private bool m_Started;

        public void AddDeviceHost(MediaRenderer deviceHost)
        {
            m_DeviceHosts.Add(deviceHost);
        }

        public void Start()
        {
            // Start only sets a flag in this stub; the real one starts the UPnP engine that serves
            // the added hosts.
            m_Started = true;
        }
    }

    public class MediaRenderer
    {
        private readonly Service[] m_Services =
        {
            new Service("urn:schemas-upnp-org:service:AVTransport:1", "AVTransportURI", "TransportState",
                "TransportStatus", "NextAVTransportURI", "NextAVTransportURIMetaData"),
        };

        public MediaRenderer(string friendlyName, string uuid)
        {
        }

        public event Func<Action, int> OnGetCurrentConnectionInfo;
        public event Func<Action, int> OnGetVolumeDBRange;
        public event Func<Action, int> OnPrevious;
        public event Func<Action, int> OnSetPlayMode;
        public event Func<Action, int> OnNext;
        public event Func<Action, int> OnPause;
        public event Func<Action, int> OnPlay;
        public event Func<Action, int> OnStop;
        public event Func<Action, int> OnSeek;
        public event Func<Action, int> OnSetAVTransportURI;
        public event Func<Action, int> OnSetMute;
        public event Func<Action, int> OnSetVolume;
        public event Func<Action, int> OnSetVolumeDB;

        public Service FindServiceByType(string type)
        {
            // Only the AVTransport service exists in this stub, so other types, such as
            // RenderingControl, give null here, unlike the real renderer.
            return m_Services.FirstOrDefault(s => s.ServiceType == type);
        }
    }

    public class Service
    {
        private readonly Dictionary<string, StateVariable> m_StateVariables;

        public Service(string serviceType, params string[] stateVariableNames)
        {
            ServiceType = serviceType;
            m_StateVariables = stateVariableNames.ToDictionary(n => n, n => new StateVariable());
        }

        public string ServiceType { get; }

        public StateVariable FindStateVariable(string name)
        {
            m_StateVariables.TryGetValue(name, out var variable);
            return variable;
        }
    }

    public class StateVariable
    {
        public string ValueString { get; set; } = "";
    }

    public class Action
    {
        private readonly IDictionary<string, string> m_Arguments;

        public Action(string description, IDictionary<string, string> arguments)
        {
            Description = description;
            m_Arguments = arguments;
        }

        public string Description { get; }

        public string GetArgumentValueString(string name)
        {
            return m_Arguments.TryGetValue(name, out var value) ? value : "";
        }
    }
}
