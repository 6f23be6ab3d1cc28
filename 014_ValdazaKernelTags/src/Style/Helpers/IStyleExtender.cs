using System;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Tags.Render;

namespace Valdaza.Kernel.Tags.Style.Helpers
{
	public abstract class IStyleExtender : ISessionExtender
	{
		public class Factory : IEngineExtenderFactory
		{
			/// <summary>
			/// retourne un exrender associe a un context d'execution designe par ctxName
			/// </summary>
			/// <param name="contextName" type="string">
			///     <para>
			/// Nom du context
			///     </para>
			/// </param>
			/// <param name="param" type="object">
			///     <para>
			/// le parametre du context
			///     </para>
			/// </param>
			public IEngineExtender GetExtender(String contextName, object param)
			{
				if (contextName.Equals("ValdazaSession"))
				{
					ValdazaSession se = (ValdazaSession) param;

					String sessionOutputLanguage = se.Device;

					RenderEngine re = ValdazaServer.Server.RenderEngine;

					Object so = re.GetOutputPackage(sessionOutputLanguage).NewInstance("StyleManager", new object[] {se});

					if (! (so is ISessionExtender) )
					{
						throw ErrorHelper.GetValdazaError(null, "Unable to allocate a StyleManager");
					}

					return (IEngineExtender) so;
				}

				return null;
			}
		}
	}
}
