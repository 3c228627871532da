/*
 * Builds the runtime audio graph from an AudioMixerDefinition during Start. It first creates and
 * registers the master bus, then sets up a pool whose factories create channels and buses under
 * two holder objects. Next it creates one bus per definition and wires each bus's output by name
 * in a second pass, then creates the channels last, because each channel must find its output bus.
 * All lookups are linear name searches in which the first match wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

namespace RenvaTra.Modules.AudioManagers {

    public class AudioMixer : PVMonoBehaviour {

        /// <summary>
        /// Must be assigned before Start, which reads its master, bus and channel lists without
        /// checks.
        /// </summary>
        public AudioMixerDefinition mixer;

        /// <summary>
        /// Filled by AddChannel and searched by GetChannel; the list object is handed out directly
        /// by GetAllChannels.
        /// </summary>
        private List<AudioChannel> audioChannels;
        /// <summary>
        /// Holds the master bus first, then every pooled bus; GetBus searches this list.
        /// </summary>
        private List<IAudioBus> audioBuses;
        private AudioMasterBus masterBus;

        /// <summary>
        /// Instantiated twice in Start to make the "AudioChannels" and "AudioBuses" parent objects.
        /// </summary>
        public GameObject emptyPrefab;
        public AudioChannel channelPrefab;
        public AudioBus busPrefab;
        public AudioMasterBus masterPrefab;

        /// <summary>
        /// Hands out AudioChannel and AudioBus instances under the keys "channel" and "bus", built
        /// by the factories registered in Start.
        /// </summary>
        private ProceduralPool channelPool;

        void Start() {

            audioChannels = new List<AudioChannel>();
            audioBuses = new List<IAudioBus>();

            // The definition's master values replace the prefab's constructor defaults.
            // Registering the master first lets bus and channel outputs name it.
            masterBus = Instantiate( masterPrefab ) as AudioMasterBus;
            masterBus.transform.parent = transform;
            masterBus.Volume = mixer.master.volume;
            masterBus.Mute = mixer.master.mute;
            masterBus.Name = mixer.master.name;
            AddBus( masterBus );

            channelPool = new ProceduralPool();

            GameObject channelHolder = Instantiate( emptyPrefab ) as GameObject;
            channelHolder.transform.parent = transform;
            channelHolder.name = "AudioChannels";

            GameObject busHolder = Instantiate( emptyPrefab ) as GameObject;
            busHolder.transform.parent = transform;
            busHolder.name = "AudioBuses";

            // The factory parents each new channel under the holder, keeping them grouped in the
            // hierarchy.
            channelPool.AddItemType<AudioChannel>( "channel", delegate() {
                AudioChannel c = Instantiate( channelPrefab ) as AudioChannel;
                c.transform.parent = channelHolder.transform;
                return c;
            }, 5 );

            channelPool.AddItemType<AudioBus>( "bus", delegate() {
                AudioBus b = Instantiate( busPrefab ) as AudioBus;
                b.transform.parent = busHolder.transform;
                return b;
            }, 1 );

            //Instantiate buses
            foreach (AudioBusDefinition b in mixer.buses ) {
                // All buses must exist before any output is wired, since an output may name a bus
                // defined later in the list.
                AddBus( b );
            }

            //Assign bus outputs
            foreach (AudioBusDefinition b in mixer.buses ) {
                IAudioBus actualBus = GetBus( b.name );
                // An output name that matches no bus leaves Output null.
                actualBus.Output = GetBus( b.output.name );
            }

            if ( GetBus( masterBus.Name ) == null ) AddBus( masterBus );

            //Instantiate channels
            foreach (AudioChannelDefinition c in mixer.channels ) {
                // Channels come last because AddChannel needs their output buses to be registered
                // already.
                AddChannel( c );
            }
        }

        protected override void OnValidation( OperationResultHandler pHandler ) {

            AssertNotNull<AudioChannel>( channelPrefab, "channel prefab" );
            AssertNotNull<AudioBus>( busPrefab, "bus prefab" );

            AssertNotNull<AudioMixerDefinition>( mixer, "mixer definition" );

        }

        #region Masterbus

        public IAudioBus GetMasterBus() {
            return masterBus;
        }

        #endregion

        #region Channels

        /// <summary>
        /// Takes a pooled channel and copies the definition's values onto it. If the output name
        /// finds no bus, it throws NullReferenceException and the channel is not added to the list.
        /// </summary>
        public void AddChannel( AudioChannelDefinition channel ) {

            AudioChannel instance = channelPool.Get<AudioChannel>( "channel" );
            instance.name = channel.name;
            instance.Volume = channel.volume;
            instance.Mute = channel.mute;
            instance.Output = GetBus( channel.output.name );
            if ( instance.Output == null ) throw new NullReferenceException( string.Format( "No output set for channel: {0}", instance.name ) );

            audioChannels.Add( instance );

        } // AddChannel()

        /// <summary>
        /// Linear search by Name that returns the first match, or null when none matches; callers
        /// must handle the null.
        /// </summary>
        public AudioChannel GetChannel( string name ) {

            int index = audioChannels.FindIndex( delegate( AudioChannel x ) {
                return ( x.Name == name );
            } );

            if ( index < 0 ) return null;
            else return audioChannels[index];
        } // GetChannel()

        /// <summary>
        /// Returns the live list, not a copy, so changes made by callers affect the mixer.
        /// </summary>
        public List<AudioChannel> GetAllChannels() {
            return audioChannels;
        } // GetAllChannels()

        #endregion

        #region Buses

        /// <summary>
        /// Every bus definition takes a fresh pooled AudioBus under key "bus".
        /// </summary>
        public void AddBus( AudioBusDefinition bus ) {

            AudioBus instance = channelPool.Get<AudioBus>( "bus" );
            instance.Name = bus.name;
            instance.Volume = bus.volume;
            instance.Mute = bus.mute;

            audioBuses.Add( instance );

        } // AddBus()

        /// <summary>
        /// Registers an existing bus without checking for duplicates.
        /// </summary>
        public void AddBus( IAudioBus bus ) {
            audioBuses.Add( bus );
        }

        public IAudioBus GetBus( string name ) {
            int index = audioBuses.FindIndex( delegate( IAudioBus x ) {
                return ( x.Name == name );
            } );
            if ( index < 0 ) return null;
            return audioBuses[index];
        } // GetBus()

        #endregion

    } // Public class AudioMixer

} // Namespace
