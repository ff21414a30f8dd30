/*
 * Relays a named event from the controls of a tree up to their ancestors, then hands it to
 * subscribers as one ItemArgs. Attach builds a subclass at run time whose constructor binds a
 * handler of the event's own delegate type to Relay. Initialize then hooks that handler, plus
 * ControlAdded and ControlRemoved, on the root and every descendant, so controls added later are
 * hooked too. When a non-root HierarchyChart with PreviewMode 0 raises the event, Relay calls the
 * matching On method on each parent up to the root, collects the charts that raise the event
 * during that walk, and broadcasts them together. Dispose unhooks the tree.
 */
namespace ZenviZo.Hierarchy {
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Reflection.Emit;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	/// <summary>
	/// Provides the broadcasting of control events.
	/// </summary>
	public abstract class EventBroadcastProvider: IDisposable {

		private ActionEventHandler broadcastHandler;
		private Control rootControl;
		/// <summary>
		/// Charts that raised the event during the current relay, sender first; null between
		/// relays.
		/// </summary>
		private List<Control> collectedControls;
		/// <summary>
		/// True while InvokeOnParents runs, so events that parent On methods raise are added to the
		/// list instead of starting their own relay.
		/// </summary>
		private bool relaying;
		private ControlEventHandler controlAddedHandler;
		private ControlEventHandler controlRemovedHandler;
		/// <summary>
		/// The same delegate instance is used for every add and remove, so RemoveEventHandler
		/// matches what AddEventHandler attached.
		/// </summary>
		private Delegate relayHandler;
		private string eventName = string.Empty;

		/// <summary>
		/// Returns a delegate used to relay events to a tree.
		/// </summary>
		protected abstract Delegate RelayDelegate {
			get;
		}

		protected EventBroadcastProvider() {
		}

		/// <summary>
		/// Precondition: sender is the raising control object. EvArgs is the
		/// event argument object sent to control.
		/// </summary>
		/// <param name='sender'>
		/// Object that raised original event.
		/// </param>
		/// <param name='ea'>
		/// Event arguments.
		/// </param>
		protected void Relay(object sender, EventArgs ea) {
			// This is an exact type match, so subclasses of HierarchyChart are ignored, and charts
			// with a nonzero PreviewMode are ignored next.
			if (sender.GetType() != typeof(HierarchyChart)) {
				return;
			}
			HierarchyChart chart = sender as HierarchyChart;
			if (chart.PreviewMode != 0) {
				return;
			}
			// The root is only added while a relay is collecting, that is, when its On method,
			// called by InvokeOnParents, raised the event again; raised on its own, the root never
			// starts a broadcast.
			if (object.ReferenceEquals(sender, rootControl)) {
				if (collectedControls != null) {
					collectedControls.Add((Control)sender);
				}
			} else {
				if (collectedControls == null) {
					collectedControls = new List<Control>();
				}
				collectedControls.Add((Control)sender);
				if (!relaying) {
					// For eventName "Click" this gives "OnClick", the raiser method that Control
					// declares.
					String method = String.Format("On{0}", this.eventName);
					relaying = true;
					try {
						this.InvokeOnParents((Control)sender, method, ea);
						relaying = false;
						// Array order is the sender first, then each chart that re-raised the
						// event, in the order the walk up reached it.
						ItemArgs args = new ItemArgs(collectedControls.ToArray());
						this.Broadcast(args);
					} finally {
						// Reset and cleared so the next raise starts a new list, also when an On
						// method throws.
						relaying = false;
						collectedControls = null;
					}
				}
			}
		}

		private void InvokeOnParents(Control sender, string methodName, EventArgs ea) {
			// The walk goes from the direct parent upward and stops after the root, so ancestors
			// above the root are not called.
			for (Control control = sender.Parent; control != null; control = control.Parent) {
				// FlattenHierarchy with NonPublic finds protected On methods declared on base
				// classes such as Control; a parent without the method is skipped.
				MethodInfo m = control.GetType().GetMethod(methodName,
					BindingFlags.Public | BindingFlags.Instance |
					BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
				if (m != null) {
					m.Invoke(control, new object[] { ea });
				}
				if (object.ReferenceEquals(control, rootControl)) {
					break;
				}
			}
		}

		/// <summary>
		/// Each call builds a new dynamic type for the event, and the event's delegate type decides
		/// the relay method's parameters.
		/// </summary>
		internal static EventBroadcastProvider Attach(Control control, string eventName) {
			Type t = control.GetType();
			EventInfo ei = t.GetEvent(eventName);
			EventBroadcastProvider provider = CreateProvider(ei);
			provider.Initialize(control, eventName);
			return provider;
		}

		internal string GetEventName()
		{
			return this.eventName;
		}

		internal Control GetRootControl()
		{
			return this.rootControl;
		}

		private static EventBroadcastProvider CreateProvider(EventInfo eventInfo) {
			string eventName = eventInfo.Name;
			// For event "Click" the type is named "Click_", the assembly "Click__asm" and the
			// module "Click__mod".
			string name = eventName + "_";
			AssemblyName assemblyname = new AssemblyName();
			assemblyname.Name = name + "_asm";
			AppDomain domain = AppDomain.CurrentDomain;
			AssemblyBuilder assemblybuilder =
				domain.DefineDynamicAssembly(assemblyname, AssemblyBuilderAccess.Run);
			ModuleBuilder modulebuilder = assemblybuilder.DefineDynamicModule(name + "_mod");
			TypeBuilder typebuilder = modulebuilder.DefineType(name, TypeAttributes.Public, typeof(EventBroadcastProvider));
			// Holds the event-typed handler; the generated getter returns it as RelayDelegate.
			FieldBuilder relayfieldbuilder = typebuilder.DefineField("_relay", typeof(Delegate), FieldAttributes.Private);
			ILGenerator ilgenerator = null;
			PropertyBuilder propertybuilder = typebuilder.DefineProperty("RelayDelegate", PropertyAttributes.None, typeof(Delegate), null);
			MethodBuilder gettermethodbuilder = typebuilder.DefineMethod("get_RelayDelegate", MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName, typeof(Delegate), null);
			ilgenerator = gettermethodbuilder.GetILGenerator();
			ilgenerator.DeclareLocal(typeof(Delegate));
			ilgenerator.Emit(OpCodes.Nop);
			ilgenerator.Emit(OpCodes.Ldarg_0);
			ilgenerator.Emit(OpCodes.Ldfld, relayfieldbuilder);
			ilgenerator.Emit(OpCodes.Stloc_0);
			ilgenerator.Emit(OpCodes.Ldloc_0);
			ilgenerator.Emit(OpCodes.Ret);
			propertybuilder.SetGetMethod(gettermethodbuilder);

			string relayMethodName = "Delegated_" + eventName;
			MethodAttributes attributes = MethodAttributes.Private | MethodAttributes.HideBySig;

            // The signature is (object, TArgs), where TArgs is the second parameter of the
            // handler's Invoke, so a delegate of the event's own type can bind to it; the body
            // only forwards both arguments to Relay.
            MethodBuilder relaymethodbuilder =
                typebuilder.DefineMethod(relayMethodName, attributes, null, new Type[] {typeof(object),
                eventInfo.EventHandlerType.GetMethod("Invoke").GetParameters()[1].ParameterType});

            ilgenerator = relaymethodbuilder.GetILGenerator();
			ilgenerator.Emit(OpCodes.Nop);
			ilgenerator.Emit(OpCodes.Ldarg_0);
			ilgenerator.Emit(OpCodes.Ldarg_1);
			ilgenerator.Emit(OpCodes.Ldarg_2);
			ilgenerator.Emit(OpCodes.Call, typeof(EventBroadcastProvider).GetMethod("Relay", BindingFlags.Instance | BindingFlags.NonPublic));
			ilgenerator.Emit(OpCodes.Nop);
			ilgenerator.Emit(OpCodes.Ret);

            ConstructorBuilder constructorbuilder = typebuilder.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig, CallingConventions.HasThis, null);
			ilgenerator = constructorbuilder.GetILGenerator();
			// The constructor body clears the field, runs the base constructor, then creates a
			// handler of the event type bound to this instance and the relay method, and stores it
			// in the field.
			ilgenerator.Emit(OpCodes.Ldarg_0);
			ilgenerator.Emit(OpCodes.Ldnull);
			ilgenerator.Emit(OpCodes.Stfld, relayfieldbuilder);
			ilgenerator.Emit(OpCodes.Ldarg_0);
			ilgenerator.Emit(OpCodes.Call, typeof(EventBroadcastProvider).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null));
			ilgenerator.Emit(OpCodes.Nop);
			ilgenerator.Emit(OpCodes.Nop);
			ilgenerator.Emit(OpCodes.Ldarg_0);
			ilgenerator.Emit(OpCodes.Ldarg_0);
			ilgenerator.Emit(OpCodes.Ldftn, relaymethodbuilder);
			// Delegate constructors take an object and a native int, which Ldarg_0 and Ldftn
			// supply.
			ilgenerator.Emit(OpCodes.Newobj, eventInfo.EventHandlerType.GetConstructors()[0]);
			ilgenerator.Emit(OpCodes.Stfld, relayfieldbuilder);
			ilgenerator.Emit(OpCodes.Nop);
			ilgenerator.Emit(OpCodes.Ret);

			return (EventBroadcastProvider)Activator.CreateInstance(typebuilder.CreateType());
		}

		private void Initialize(Control control, string eventName) {
			this.rootControl = control;
			this.eventName = eventName;
			this.controlAddedHandler = new ControlEventHandler(this.OnControlAdded);
			this.controlRemovedHandler = new ControlEventHandler(OnControlRemoved);
			// Read once, after the generated constructor has filled the field.
			this.relayHandler = RelayDelegate;
			HookControl(control);
		}

		/// <summary>
		/// Recursive: the root and all its current descendants get all three handlers, and children
		/// added later are caught by ControlAdded.
		/// </summary>
		private void HookControl(Control control) {
			control.ControlAdded += controlAddedHandler;
			control.ControlRemoved += controlRemovedHandler;
			Type t = control.GetType();
			EventInfo ei = t.GetEvent(eventName);
			ei.AddEventHandler(control, relayHandler);
			foreach (Control c in control.Controls) {
				this.HookControl(c);
			}
		}

		/// <summary>
		/// Mirrors HookControl over the subtree, so removing a child also unhooks its descendants.
		/// </summary>
		private void UnhookControl(Control control) {
			control.ControlAdded -= controlAddedHandler;
			control.ControlRemoved -= controlRemovedHandler;
			Type t = control.GetType();
			EventInfo ei = t.GetEvent(eventName);
			ei.RemoveEventHandler(control, relayHandler);
			foreach (Control c in control.Controls) {
				UnhookControl(c);
			}
		}

		private void OnControlAdded(object sender, ControlEventArgs e) {
			this.HookControl(e.Control);
		}

		/// <summary>
		/// Provides synchronized access to a delegate used to conduct events.
		/// </summary>
		/// <param name='value'>
		/// ActionEventHandler delegate.
		/// </param>
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void AddBroadcastHandler(ActionEventHandler value) {
			// MethodImplOptions.Synchronized locks on this instance, so concurrent adds and
			// removes cannot lose a combine.
			this.broadcastHandler = (ActionEventHandler)Delegate.Combine(this.broadcastHandler, value);
		}

		/// <summary>
		/// Provides synchronized access to a delegate used to conduct events.
		/// </summary>
		/// <param name='value'>
		/// ActionEventHandler delegate.
		/// </param>
		[MethodImpl(MethodImplOptions.Synchronized)]
		internal void RemoveBroadcastHandler(ActionEventHandler value) {
			this.broadcastHandler = (ActionEventHandler)Delegate.Remove(this.broadcastHandler, value);
		}

		/// <summary>
		/// Raises the EventBroadcast event.
		/// </summary>
		/// <param name='e'>
		/// An ItemArgs that contains the event data.
		/// </param>
		internal void Broadcast(ItemArgs e) {
			if (this.broadcastHandler != null) {
				// The provider itself is passed as the sender.
				this.broadcastHandler(this, e);
			}
		}

		private void OnControlRemoved(object sender, ControlEventArgs e) {
			this.UnhookControl(e.Control);
		}

		/// <summary>
		/// Detaches the relay handlers from the control tree.
		/// </summary>
		public void Dispose() {
			// Unhooking starts from the root that Initialize stored and covers its whole current
			// subtree.
			this.UnhookControl(this.rootControl);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~EventBroadcastProvider() {
			this.Dispose();
		}
	}
}
