/*
 * Loads the game scene, takes the AudioManager the ApplicationRoot hands out, adds items to its
 * running database and plays them through the same calls the game makes. It then checks the
 * printed audio lines between a Scene.Mark and Scene.Since, and the AudioSource components on the
 * mixer's channels. Each play line names the channel, the clip, and the source's volume and mute.
 * The last tests call Validate on bare definitions and look items up in an AudioDatabase outside
 * any scene.
 */
using System.Linq;
using RenvaTra.Applications;
using RenvaTra.InCommon;
using RenvaTra.Modules.AudioManagers;
using UnityEngine;
using Xunit;
using Sel = RenvaTra.Modules.AudioManagers.AudioItem.SelectionType;

// Issue 3: the game scene's AudioManager, called as the game calls it.
public class AudioTests
{
	static AudioManager Load()
	{
		Scene.Load("game");
		// Fails at load if the root does not hand out an AudioManager, so every test below starts
		// from the scene's own instance.
		Assert.True(Scene.Find<ApplicationRoot>().TryGetDependency(out AudioManager am));
		return am;
	}

	static T New<T>(string name = "") where T : ScriptableObject
	{
		// The name, set after creation, is the key items are looked up by, as the GetAudioItem
		// test at the end shows.
		var o = ScriptableObject.CreateInstance<T>();
		o.name = name;
		return o;
	}

	// An item added to the running mixer's database, as the scene adds its own.
	static AudioItem Item(AudioManager am, string id, string ch, float p = 100, int n = 1, Sel sel = Sel.Random, bool loop = false)
	{
		var i = New<AudioItem>(id);
		i.probability = p; i.selectionType = sel; i.loop = loop;
		// A single clip takes the id as its name, and several clips take the id plus an index: n 3
		// with id sfxPri gives sfxPri0, sfxPri1 and sfxPri2. Each clip holds 22050 samples at
		// 44100 Hz, which is half a second.
		i.clips = Enumerable.Range(0, n).Select(k => AudioClip.Create(n > 1 ? id + k : id, 22050, 1, 44100, false)).ToArray();
		// A fresh channel definition that shares only its name with a scene channel; Src later
		// finds the played source under the mixer channel of that name.
		i.defaultChannel = New<AudioChannelDefinition>(ch);
		am.database.resources.Add(i);
		return i;
	}

	/// <summary>
	/// Takes the last source on the channel whose clip has this name, so after a replay it reads
	/// the one added last; Last throws if none matches.
	/// </summary>
	static AudioSource Src(string ch, string clip) =>
		Scene.Find<AudioMixer>().GetChannel(ch).GetComponents<AudioSource>().Last(s => s.clip.name == clip);

	/// <summary>
	/// Returns the clip name of each play line since the mark: 'Audio sfxGame: play sfxPri0
	/// volume=...' split on spaces gives sfxPri0 at index 3. The match is by prefix, so 'sfxPri'
	/// also catches sfxPri0 to sfxPri2.
	/// </summary>
	static string[] Played(int mark, string clip) =>
		Scene.Since(mark).Where(l => l.Contains(": play " + clip)).Select(l => l.Split(' ')[3]).ToArray();

	[Fact]
	public void Play_PlaysOnDefaultChannel_AtChannelTimesBusVolume()
	{
		var am = Load();
		int m = Scene.Mark();
		am.Play("sfxCoinInsert");
		am.Play("sfxPunch");
		// Later tests imply the factors: sfxGame and sfxPlayer at 1 and sfxUI at 0.5, each times a
		// bus product of 0.8, so sfxUI gives 0.5 × 0.8 = 0.40.
		Assert.Equal(new[] {
			"Audio sfxUI: play sfxCoinInsert volume=0.40 mute=False",
			"Audio sfxPlayer: play sfxPunch volume=0.80 mute=False" }, Scene.Since(m));
	}

	[Fact]
	public void Play_Probability_IsAPercentage()
	{
		var am = Load();
		Item(am, "sfxNever", "sfxGame", 0); Item(am, "sfxHalf", "sfxGame", 50); Item(am, "sfxAlways", "sfxGame", 100);
		int m = Scene.Mark();
		// Probability 50 over 300 rounds expects about 150 plays of sfxHalf, and the window of 110
		// to 190 leaves room for chance.
		for (int i = 0; i < 300; i++) { am.Play("sfxNever"); am.Play("sfxHalf"); am.Play("sfxAlways"); }
		Assert.Empty(Played(m, "sfxNever"));
		Assert.InRange(Played(m, "sfxHalf").Length, 110, 190);
		Assert.Equal(300, Played(m, "sfxAlways").Length);
	}

	[Fact]
	public void Play_PriorityCyclesClips_RandomPicksAmongThem()
	{
		var am = Load();
		Item(am, "sfxPri", "sfxGame", n: 3, sel: Sel.Priority);
		Item(am, "sfxRnd", "sfxGame", n: 3, sel: Sel.Random);
		int m = Scene.Mark();
		for (int i = 0; i < 4; i++) am.Play("sfxPri");
		for (int i = 0; i < 30; i++) am.Play("sfxRnd");
		// Priority starts at the first clip and wraps after the last, so four plays of three clips
		// end back at sfxPri0.
		Assert.Equal(new[] { "sfxPri0", "sfxPri1", "sfxPri2", "sfxPri0" }, Played(m, "sfxPri"));
		var rnd = Played(m, "sfxRnd");
		Assert.Equal(30, rnd.Length);
		Assert.Equal(new[] { "sfxRnd0", "sfxRnd1", "sfxRnd2" }, rnd.Distinct().OrderBy(s => s));
	}

	[Fact]
	public void PlayUnique_DoesNotRestartWhilePlaying()
	{
		var am = Load();
		int m = Scene.Mark();
		am.PlayUnique("sfxPunch");
		am.PlayUnique("sfxPunch");
		Assert.Single(Played(m, "sfxPunch"));
		EngineLoop.Frames(16); // the 0.5 s clip has ended
		am.PlayUnique("sfxPunch");
		Assert.Equal(2, Played(m, "sfxPunch").Length);
	}

	[Fact]
	public void StopChannel_FadesOutThenStops_OrStopsAtOnce()
	{
		var am = Load();
		Item(am, "sfxLoop", "sfxGame", loop: true);
		am.Play("sfxLoop");
		var s = Src("sfxGame", "sfxLoop");
		// A 1 s fade; the assertions assume about 30 frames per second, so 15 frames reach its
		// middle and 32 frames pass its end.
		am.StopChannel("sfxGame", 1f);
		EngineLoop.Frames(15);
		Assert.True(s.isPlaying);
		Assert.InRange(s.volume, 0.37f, 0.43f); // 0.8 half faded
		EngineLoop.Frames(17);
		Assert.False(s.isPlaying);
		am.Play("sfxLoop");
		Assert.Equal(0.8f, Src("sfxGame", "sfxLoop").volume, 3);
		((IAudioProvider)am).StopChannel("sfxGame"); // as StartState calls it
		Assert.False(Src("sfxGame", "sfxLoop").isPlaying);
	}

	[Fact]
	public void PauseAndPlayChannel_OneOrAll()
	{
		var am = Load();
		Item(am, "sfxA", "sfxGame", loop: true); Item(am, "sfxB", "sfxPlayer", loop: true);
		am.Play("sfxA"); am.Play("sfxB");
		AudioSource a = Src("sfxGame", "sfxA"), b = Src("sfxPlayer", "sfxB");
		am.PauseChannel("sfxGame");
		Assert.False(a.isPlaying); Assert.True(b.isPlaying);
		am.PlayChannel("sfxGame");
		Assert.True(a.isPlaying);
		am.PauseChannel("#all");
		Assert.False(a.isPlaying || b.isPlaying);
		am.PlayChannel("#all");
		Assert.True(a.isPlaying && b.isPlaying);
	}

	[Fact]
	public void ChannelMuteAndVolume_ReachItsPlayingSounds()
	{
		var am = Load();
		Item(am, "sfxA", "sfxGame", loop: true); Item(am, "sfxB", "sfxPlayer", loop: true);
		am.Play("sfxA"); am.Play("sfxB");
		AudioSource a = Src("sfxGame", "sfxA"), b = Src("sfxPlayer", "sfxB");
		am.SetChannelMute("sfxGame", true);
		Assert.True(a.mute); Assert.False(b.mute);
		am.SetChannelMute("sfxGame", false);
		Assert.False(a.mute);
		am.SetChannelVolume("sfxGame", 0.5f, 1f);
		EngineLoop.Frames(15);
		Assert.InRange(a.volume, 0.57f, 0.63f); // (1 -> 0.5 halfway) x 0.8
		EngineLoop.Frames(17);
		Assert.Equal(0.4f, a.volume, 3);
		Assert.Equal(0.8f, b.volume, 3);
		// Without a duration the change applies at once: 0.25 times the bus factor of 0.8 gives
		// 0.2.
		am.SetChannelVolume("sfxPlayer", 0.25f);
		Assert.Equal(0.2f, b.volume, 3);
	}

	[Fact]
	public void BusMuteAndVolume_ReachEveryChannelBelow()
	{
		var am = Load();
		Item(am, "sfxA", "sfxGame", loop: true); Item(am, "sfxC", "sfxUI", loop: true);
		am.Play("sfxA"); am.Play("sfxC");
		AudioSource a = Src("sfxGame", "sfxA"), c = Src("sfxUI", "sfxC");
		am.SetBusMute("sfx", true);
		Assert.True(a.mute && c.mute);
		am.SetBusMute("sfx", false);
		am.SetBusMute("master", true);
		Assert.True(a.mute && c.mute);
		am.SetBusMute("master", false);
		Assert.False(a.mute || c.mute);
		am.SetBusVolume("sfx", 0.4f, 1f);
		EngineLoop.Frames(15);
		Assert.InRange(a.volume, 0.57f, 0.63f); // 0.8 -> 0.4 halfway
		EngineLoop.Frames(17);
		Assert.Equal(0.4f, a.volume, 3);
		Assert.Equal(0.2f, c.volume, 3);
		// Master at 0.5 halves every source below it: 0.4 becomes 0.2 and 0.2 becomes 0.1.
		am.SetBusVolume("master", 0.5f);
		Assert.Equal(0.2f, a.volume, 3);
		Assert.Equal(0.1f, c.volume, 3);
	}

	[Fact]
	public void ABusWithoutOutput_StillPlaysItsChannels_Silent()
	{
		var am = Load();
		var mixer = Scene.Find<AudioMixer>();
		var loose = New<AudioBusDefinition>("loose"); loose.volume = 1;
		mixer.AddBus(loose); // as a bus whose output names no bus of the mixer
		var ch = New<AudioChannelDefinition>("sfxLoose"); ch.volume = 1; ch.output = loose;
		mixer.AddChannel(ch);
		Item(am, "sfxL", "sfxLoose");
		int m = Scene.Mark();
		am.Play("sfxL");
		// The loose bus reaches no master, so the source plays at volume 0 although the bus and
		// the channel are both at 1.
		Assert.Equal(new[] { "Audio sfxLoose: play sfxL volume=0.00 mute=False" }, Scene.Since(m));
	}

	[Fact]
	public void UnknownItemChannelOrBus_OnlyLogsWarnings()
	{
		var am = Load();
		Item(am, "sfxLost", "noChannel");
		int m = Scene.Mark();
		am.Play("nope"); am.Play("sfxLost"); am.PlayUnique("nope");
		am.StopChannel("x", 0); am.PauseChannel("x"); am.PlayChannel("x");
		am.SetChannelMute("x", true); am.SetChannelVolume("x", 1); am.SetBusMute("x", true); am.SetBusVolume("x", 1);
		var lines = Scene.Since(m);
		// Ten calls give one warning each: two for the unknown item, one for sfxLost, five for the
		// unknown channel and two for the unknown bus.
		Assert.Equal(10, lines.Length);
		Assert.All(lines, l => Assert.StartsWith("Warning: Failed to ", l));
		Assert.EndsWith(": sfxLost", lines[1]);
	}

	static string[] Faults(RenvaTra.ProgrammableResource.PRScriptableObject o)
	{
		var l = new System.Collections.Generic.List<string>();
		o.Validate(r => { Assert.Same(o, r.source); l.Add(r.message); });
		return l.ToArray();
	}

	[Fact]
	public void Validation_ReportsEachFaultThroughTheHandler()
	{
		var master = New<AudioMasterBusDefinition>("master");
		master.volume = 1.2f;
		Assert.Equal(new[] { "volume is invalid" }, Faults(master)); // a master needs no output
		var bus = New<AudioBusDefinition>();
		bus.volume = -0.1f;
		Assert.Equal(new[] { "volume is invalid", "output is missing" }, Faults(bus));
		bus.volume = 1; bus.output = master;
		Assert.Empty(Faults(bus));
		var ch = New<AudioChannelDefinition>();
		ch.volume = 1.5f;
		Assert.Equal(new[] { "output bus is missing", "volume is invalid" }, Faults(ch));
		var mix = New<AudioMixerDefinition>();
		// Null entries are reported by their index over the whole list, so the null after bus is
		// 'audio bus 1'; the unset master is reported first.
		mix.buses = new() { bus, null };
		mix.channels = new() { null };
		Assert.Equal(new[] { "master channel is missing", "audio bus 1 is missing", "channel 0 is missing" }, Faults(mix));
		var item = New<AudioItem>();
		item.clips = new AudioClip[0]; item.probability = 101;
		Assert.Equal(new[] { "audio clips is invalid", "default channel is missing", "sound play probability is invalid" }, Faults(item));
		item.clips = new[] { AudioClip.Create("a", 1, 1, 1, false), null }; item.probability = -1; item.defaultChannel = ch;
		Assert.Equal(new[] { "audio clip element[1] is missing", "sound play probability is invalid" }, Faults(item));
	}

	[Fact]
	public void AudioDatabase_GetAudioItem_FirstByNameOrNull()
	{
		var db = New<AudioDatabase>();
		AudioItem a = New<AudioItem>("a"), b = New<AudioItem>("b");
		// Two items share the name b; the lookup returns the first in list order, and an unknown
		// name gives null.
		db.audioItems = new() { a, b, New<AudioItem>("b") };
		Assert.Same(b, db.GetAudioItem("b"));
		Assert.Null(db.GetAudioItem("c"));
	}
}
