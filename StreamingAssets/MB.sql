-- Schema and master data of MB.sqlite. SqliteDatabase runs this script once, when the save
-- folder has no MB.sqlite yet. Location / Language: 1 = JP, 2 = US.

CREATE TABLE D_Game (
  Idx INTEGER NOT NULL PRIMARY KEY,
  CurrentStageNo INTEGER NOT NULL DEFAULT 0, AppearZako INTEGER NOT NULL DEFAULT 0,
  RemainingZako INTEGER NOT NULL DEFAULT 0, InstantiateZako INTEGER NOT NULL DEFAULT 0,
  MaxZakoHp INTEGER NOT NULL DEFAULT 0, CurrentZakoHp INTEGER NOT NULL DEFAULT 0,
  ZakoDownCount INTEGER NOT NULL DEFAULT 0, ZakoDownTotalCount INTEGER NOT NULL DEFAULT 0,
  AppearBossNo INTEGER NOT NULL DEFAULT 0, Score INTEGER NOT NULL DEFAULT 0,
  TotalScore INTEGER NOT NULL DEFAULT 0,
  LastAppearBoss1 INTEGER NOT NULL DEFAULT 0, LastAppearBoss2 INTEGER NOT NULL DEFAULT 0,
  IsScoreUpGame INTEGER NOT NULL DEFAULT 0, PreviousPoem1 INTEGER NOT NULL DEFAULT 0,
  PreviousPoem2 INTEGER NOT NULL DEFAULT 0, GameStartCount INTEGER NOT NULL DEFAULT 0);
CREATE TABLE M_System (
  DbVersion INTEGER NOT NULL DEFAULT 0, GameStart INTEGER NOT NULL DEFAULT 0,
  TwitterFlg INTEGER NOT NULL DEFAULT 0, ReviewFlg INTEGER NOT NULL DEFAULT 0,
  AdHiddenFlg INTEGER NOT NULL DEFAULT 0, SoundFlg INTEGER NOT NULL DEFAULT 0,
  TutorialComp INTEGER NOT NULL DEFAULT 0, Language INTEGER NOT NULL DEFAULT 0);
CREATE TABLE M_Stage (
  StageNo INTEGER NOT NULL PRIMARY KEY, StageImgNm TEXT NOT NULL DEFAULT '',
  AppearZako INTEGER NOT NULL DEFAULT 0, ZakoCount INTEGER NOT NULL DEFAULT 0,
  OpenScore INTEGER NOT NULL DEFAULT 0, IsOpen INTEGER NOT NULL DEFAULT 0,
  GageSpeedLevel INTEGER NOT NULL DEFAULT 0, GageNiceVal INTEGER NOT NULL DEFAULT 0,
  GageGoodVal INTEGER NOT NULL DEFAULT 0, GageVeryGoodVal INTEGER NOT NULL DEFAULT 0,
  PlayCount INTEGER NOT NULL DEFAULT 0, ScoreUpEnable INTEGER NOT NULL DEFAULT 0,
  ScoreUpPlayCount INTEGER NOT NULL DEFAULT 10, ScoreUpInterval INTEGER NOT NULL DEFAULT 60);
-- BossNo is the rowid, so "Where Stage = N" (no ORDER BY) returns bosses in BossNo order.
CREATE TABLE M_Boss (
  BossNo INTEGER NOT NULL PRIMARY KEY,
  Stage INTEGER NOT NULL DEFAULT 0, StageBossNo INTEGER NOT NULL DEFAULT 0,
  BossImgNm TEXT NOT NULL DEFAULT '', MaxHp INTEGER NOT NULL DEFAULT 500,
  Age INTEGER NOT NULL DEFAULT 0, Height INTEGER NOT NULL DEFAULT 0, Weight INTEGER NOT NULL DEFAULT 0,
  IsOpen INTEGER NOT NULL DEFAULT 0, AppearCount INTEGER NOT NULL DEFAULT 0,
  DownCount INTEGER NOT NULL DEFAULT 0, Score INTEGER NOT NULL DEFAULT 0,
  GageSpeedNormal INTEGER NOT NULL DEFAULT 0, GageSpeedClimax INTEGER NOT NULL DEFAULT 0);
CREATE TABLE M_BossEvent (
  BossNo INTEGER NOT NULL, Situation INTEGER NOT NULL, EventNo INTEGER NOT NULL,
  EventImgNm TEXT NOT NULL DEFAULT '', FukidashiType INTEGER NOT NULL DEFAULT 1,
  TextDispSpeed INTEGER NOT NULL DEFAULT 2, PRIMARY KEY (BossNo, Situation, EventNo));
CREATE TABLE M_BossEventText (
  Location INTEGER NOT NULL, BossNo INTEGER NOT NULL, Situation INTEGER NOT NULL,
  EventNo INTEGER NOT NULL, EventText TEXT NOT NULL,
  PRIMARY KEY (Location, BossNo, Situation, EventNo));
CREATE TABLE M_Album (
  Idx INTEGER NOT NULL PRIMARY KEY, CharaType INTEGER NOT NULL, CharaNo INTEGER NOT NULL,
  IsBaseOpen INTEGER NOT NULL DEFAULT 1, IsFullOpen INTEGER NOT NULL DEFAULT 0,
  ScrollImgNm TEXT NOT NULL DEFAULT '', MainImgNm TEXT NOT NULL DEFAULT '',
  Checked INTEGER NOT NULL DEFAULT 0, UNIQUE (CharaType, CharaNo));
CREATE TABLE M_AlbumLocalize (
  Location INTEGER NOT NULL, CharaType INTEGER NOT NULL, CharaNo INTEGER NOT NULL,
  CharaNm TEXT NOT NULL DEFAULT '', CatchPhrase TEXT NOT NULL DEFAULT '',
  Story TEXT NOT NULL DEFAULT '', MachineNm TEXT NOT NULL DEFAULT '',
  PRIMARY KEY (Location, CharaType, CharaNo));
CREATE TABLE M_Alert (
  Location INTEGER NOT NULL, AlertType INTEGER NOT NULL, ButtonType INTEGER NOT NULL DEFAULT 0,
  AlertText TEXT NOT NULL, PRIMARY KEY (Location, AlertType));
-- The key's index returns a page's lines in TextSubNo order.
CREATE TABLE M_EndingText (
  Location INTEGER NOT NULL, TextNo INTEGER NOT NULL, TextSubNo INTEGER NOT NULL,
  EndingText TEXT NOT NULL, PRIMARY KEY (Location, TextNo, TextSubNo));
CREATE TABLE M_ResultPoem (
  PoemNo INTEGER NOT NULL PRIMARY KEY, PoemImgNm TEXT NOT NULL DEFAULT '',
  StageNo INTEGER NOT NULL DEFAULT 0, RequiredPlayCount INTEGER NOT NULL DEFAULT 0,
  DispCount INTEGER NOT NULL DEFAULT 0, PoemEnglish TEXT NOT NULL DEFAULT '');
CREATE TABLE M_ResultPoemLocalize (
  PoemNo INTEGER NOT NULL, Location INTEGER NOT NULL, PoemText TEXT NOT NULL,
  PRIMARY KEY (PoemNo, Location));
CREATE TABLE M_Tips (
  TipsNo INTEGER NOT NULL PRIMARY KEY, TipsScene INTEGER NOT NULL DEFAULT 0,
  TipsType INTEGER NOT NULL DEFAULT 0, TipsLevel INTEGER NOT NULL DEFAULT 0,
  GameProgress INTEGER NOT NULL DEFAULT 0, DispCount INTEGER NOT NULL DEFAULT 0);
CREATE TABLE M_TipsText (
  TipsNo INTEGER NOT NULL, Language INTEGER NOT NULL, TipsText TEXT NOT NULL,
  PRIMARY KEY (TipsNo, Language));
CREATE TABLE M_Tutorial (
  Location INTEGER NOT NULL, TutorialNo INTEGER NOT NULL, TutorialText TEXT NOT NULL,
  TutorialSubText TEXT NOT NULL DEFAULT '', DispSpeed INTEGER NOT NULL DEFAULT 0,
  PRIMARY KEY (Location, TutorialNo));

-- Language 0 = not chosen yet (the title detects the device language); TutorialComp 0 = tutorial runs.
INSERT INTO M_System (DbVersion, Language, TutorialComp) VALUES (1, 0, 0);
-- Template row; the title copies it to Idx 1 on the first start.
INSERT INTO D_Game (Idx, CurrentStageNo) VALUES (0, 1);

-- A stage-1 clear scores 100 / 300 / 1000 per NICE / GOOD / VERY_GOOD tap plus the boss bounty:
-- about 2300 (all NICE) to 6000 (all VERY_GOOD), so stage 2 (3000) opens after one or two plays.
INSERT INTO M_Stage (StageNo, AppearZako, ZakoCount, OpenScore, IsOpen, GageSpeedLevel, GageNiceVal, GageGoodVal, GageVeryGoodVal) VALUES
  (1, 1, 10, 0, 1, 1, 400, 600, 800),
  (2, 2, 15, 3000, 0, 2, 450, 650, 850),
  (3, 3, 20, 6000, 0, 3, 500, 700, 880);

-- Stage 1: bosses 1-3, stage 2: 4-6, stage 3: 7 then the final boss 8. 1 and 4 start open.
INSERT INTO M_Boss (BossNo, Stage, StageBossNo, MaxHp, IsOpen, Score, GageSpeedNormal, GageSpeedClimax) VALUES
  (1, 1, 1, 300, 1, 1000, 1, 2),
  (2, 1, 2, 300, 0, 1500, 1, 2),
  (3, 1, 3, 400, 0, 2000, 2, 3),
  (4, 2, 1, 400, 1, 3000, 2, 3),
  (5, 2, 2, 500, 0, 3500, 2, 3),
  (6, 2, 3, 500, 0, 4000, 3, 4),
  (7, 3, 1, 600, 1, 5000, 3, 4),
  (8, 3, 2, 800, 1, 10000, 4, 5);

-- Situation 1 = first meeting (and boss 8 after boss 7 falls), 2 = rematch (boss 8: after it falls).
INSERT INTO M_BossEvent (BossNo, Situation, EventNo, EventImgNm, FukidashiType) VALUES
  (1, 1, 1, 'BustUpBoss01', 1), (1, 1, 2, 'BustUpBoss01', 2),
  (1, 2, 1, 'BustUpBoss01', 1), (1, 2, 2, 'BustUpBoss01', 3),
  (2, 1, 1, 'BustUpBoss02', 1), (2, 1, 2, 'BustUpBoss02', 2),
  (2, 2, 1, 'BustUpBoss02', 1), (2, 2, 2, 'BustUpBoss02', 3),
  (3, 1, 1, 'BustUpBoss03', 1), (3, 1, 2, 'BustUpBoss03', 2),
  (3, 2, 1, 'BustUpBoss03', 1), (3, 2, 2, 'BustUpBoss03', 3),
  (4, 1, 1, 'BustUpBoss04', 1), (4, 1, 2, 'BustUpBoss04', 2),
  (4, 2, 1, 'BustUpBoss04', 1), (4, 2, 2, 'BustUpBoss04', 3),
  (5, 1, 1, 'BustUpBoss05', 1), (5, 1, 2, 'BustUpBoss05', 2),
  (5, 2, 1, 'BustUpBoss05', 1), (5, 2, 2, 'BustUpBoss05', 3),
  (6, 1, 1, 'BustUpBoss06', 1), (6, 1, 2, 'BustUpBoss06', 2),
  (6, 2, 1, 'BustUpBoss06', 1), (6, 2, 2, 'BustUpBoss06', 3),
  (7, 1, 1, 'BustUpBoss07', 1), (7, 1, 2, 'BustUpBoss07', 2),
  (8, 1, 1, 'BustUpBoss08', 2), (8, 1, 2, 'BustUpBoss08', 2),
  (8, 2, 1, 'BustUpBoss08', 1), (8, 2, 2, 'BustUpBoss08', 3);

INSERT INTO M_BossEventText (Location, BossNo, Situation, EventNo, EventText) VALUES
  (1, 1, 1, 1, 'この道はおれの道だ。'), (1, 1, 1, 2, '通りたければ<br>力で押し通れ！'),
  (1, 1, 2, 1, 'また来たのか。'), (1, 1, 2, 2, '今度は負けないぞ！'),
  (1, 2, 1, 1, '風より速く走れるか？'), (1, 2, 1, 2, 'ついて来られるなら<br>来てみろ！'),
  (1, 2, 2, 1, '前より速くなったな。'), (1, 2, 2, 2, 'だが、まだ甘い！'),
  (1, 3, 1, 1, '雷の音が聞こえるか？'), (1, 3, 1, 2, 'それがおまえの<br>最後の音だ！'),
  (1, 3, 2, 1, 'しぶといやつだ。'), (1, 3, 2, 2, 'ここで決着をつける！'),
  (1, 4, 1, 1, '鉄は曲がらない。'), (1, 4, 1, 2, 'おれもだ！'),
  (1, 4, 2, 1, 'まだ走るのか。'), (1, 4, 2, 2, 'その根性は認めよう！'),
  (1, 5, 1, 1, '砂に目がくらんだか？'), (1, 5, 1, 2, '前が見えなければ<br>進めまい！'),
  (1, 5, 2, 1, '砂嵐を抜けてきたか。'), (1, 5, 2, 2, 'もう一度吹き飛ばす！'),
  (1, 6, 1, 1, '霧の中で迷うがいい。'), (1, 6, 1, 2, '出口はないぞ！'),
  (1, 6, 2, 1, 'また霧を越えてきたか。'), (1, 6, 2, 2, '今夜で終わりだ！'),
  (1, 7, 1, 1, 'ここから先は通さない。'), (1, 7, 1, 2, '門を守るのが<br>おれの役目だ！'),
  (1, 8, 1, 1, '番人を倒したか。'), (1, 8, 1, 2, '最後の相手は<br>このわたしだ！'),
  (1, 8, 2, 1, 'まさか、わたしが…'), (1, 8, 2, 2, '見事だ。<br>道はおまえのものだ。'),
  (2, 1, 1, 1, 'This road is mine.'), (2, 1, 1, 2, 'Want to pass?<br>Then break through!'),
  (2, 1, 2, 1, 'You again?'), (2, 1, 2, 2, 'Not this time!'),
  (2, 2, 1, 1, 'Can you outrun the wind?'), (2, 2, 1, 2, 'Keep up<br>if you can!'),
  (2, 2, 2, 1, 'You got faster.'), (2, 2, 2, 2, 'Still not enough!'),
  (2, 3, 1, 1, 'Hear the thunder?'), (2, 3, 1, 2, 'It is the last thing<br>you will hear!'),
  (2, 3, 2, 1, 'You do not give up.'), (2, 3, 2, 2, 'We finish this now!'),
  (2, 4, 1, 1, 'Iron does not bend.'), (2, 4, 1, 2, 'Neither do I!'),
  (2, 4, 2, 1, 'Still riding?'), (2, 4, 2, 2, 'I respect that!'),
  (2, 5, 1, 1, 'Blinded by the sand?'), (2, 5, 1, 2, 'You cannot ride<br>what you cannot see!'),
  (2, 5, 2, 1, 'You made it through.'), (2, 5, 2, 2, 'I will blow you away again!'),
  (2, 6, 1, 1, 'Get lost in the fog.'), (2, 6, 1, 2, 'There is no way out!'),
  (2, 6, 2, 1, 'Through the fog again?'), (2, 6, 2, 2, 'Tonight it ends!'),
  (2, 7, 1, 1, 'No one passes here.'), (2, 7, 1, 2, 'I guard<br>this gate!'),
  (2, 8, 1, 1, 'You beat the warden.'), (2, 8, 1, 2, 'Your last rival<br>is me!'),
  (2, 8, 2, 1, 'How could I lose...'), (2, 8, 2, 2, 'Well done.<br>The road is yours.');

-- Idx 1-8: bosses (CharaType 3, CharaNo = BossNo); Idx 9-11: zako (CharaType 2, CharaNo = zako type).
INSERT INTO M_Album (Idx, CharaType, CharaNo, MainImgNm) VALUES
  (1, 3, 1, 'BustUpBoss01'), (2, 3, 2, 'BustUpBoss02'), (3, 3, 3, 'BustUpBoss03'),
  (4, 3, 4, 'BustUpBoss04'), (5, 3, 5, 'BustUpBoss05'), (6, 3, 6, 'BustUpBoss06'),
  (7, 3, 7, 'BustUpBoss07'), (8, 3, 8, 'BustUpBoss08'),
  (9, 2, 1, 'BustUpZako01'), (10, 2, 2, 'BustUpZako02'), (11, 2, 3, 'BustUpZako03');

INSERT INTO M_AlbumLocalize (Location, CharaType, CharaNo, CharaNm, CatchPhrase, Story, MachineNm) VALUES
  (1, 3, 1, '鉄牙', '道をふさぐ男', '峠の入口に立つ走り屋。', '鉄牙号'),
  (1, 3, 2, '赤風', '風より速く', '赤いバイクで峠を走る。', '赤風号'),
  (1, 3, 3, '雷丸', '雷を呼ぶ男', '雨の日ほど速くなる。', '雷丸号'),
  (1, 3, 4, '黒鉄', '曲がらない男', '重いバイクでまっすぐ進む。', '黒鉄号'),
  (1, 3, 5, '砂嵐', '砂を巻く男', '砂漠の道を仕切っている。', '砂嵐号'),
  (1, 3, 6, '夜霧', '霧に消える男', '夜の道にだけ現れる。', '夜霧号'),
  (1, 3, 7, '番人', '門を守る男', '最後の門を守っている。', '番人号'),
  (1, 3, 8, '大首領', 'すべての頂点', '道のすべてを支配する。', '首領号'),
  (1, 2, 1, 'ザコ壱', '数で押す', 'いつも群れで走る。', '量産号'),
  (1, 2, 2, 'ザコ弐', '少し強い', '群れの中では兄貴分。', '量産号改'),
  (1, 2, 3, 'ザコ参', 'かなり強い', '最後の道を走る精鋭。', '量産号極'),
  (2, 3, 1, 'Iron Fang', 'He blocks the road', 'A rider at the foot of the pass.', 'Fang One'),
  (2, 3, 2, 'Red Wind', 'Faster than wind', 'Rides the pass on a red bike.', 'Red Gale'),
  (2, 3, 3, 'Thunderball', 'He calls the storm', 'Faster on rainy days.', 'Bolt'),
  (2, 3, 4, 'Black Steel', 'He never bends', 'Rides straight on a heavy bike.', 'Anvil'),
  (2, 3, 5, 'Sandstorm', 'He raises the sand', 'Rules the desert road.', 'Dune'),
  (2, 3, 6, 'Night Fog', 'He fades in the fog', 'Seen only on the night road.', 'Shade'),
  (2, 3, 7, 'The Warden', 'He guards the gate', 'Keeps the last gate shut.', 'Bastion'),
  (2, 3, 8, 'The Overlord', 'Top of them all', 'Rules every road there is.', 'Crown'),
  (2, 2, 1, 'Grunt One', 'Strength in numbers', 'Always rides in a pack.', 'Basic'),
  (2, 2, 2, 'Grunt Two', 'A bit tougher', 'The big brother of the pack.', 'Basic Plus'),
  (2, 2, 3, 'Grunt Three', 'Much tougher', 'Elite of the last road.', 'Basic Max');

-- AlertType: 1 unlock failed, 2 unlock done, 3 final stage confirm, 4 language changed,
-- 6 review not yet, 7 review ok. ButtonType 2 = Yes/No. %n is a line break.
INSERT INTO M_Alert (Location, AlertType, ButtonType, AlertText) VALUES
  (1, 1, 1, 'スコアが足りません。'),
  (1, 2, 1, 'ステージを解放しました！'),
  (1, 3, 2, '最終ステージは挑戦のたびに%n解放スコアが必要です。%n挑戦しますか？'),
  (1, 4, 1, '言語を日本語にしました。'),
  (1, 6, 1, '最後のボスを倒すと%nレビューできます。'),
  (1, 7, 1, 'クリアおめでとう！%nレビューをお願いします。'),
  (2, 1, 1, 'Not enough score.'),
  (2, 2, 1, 'Stage unlocked!'),
  (2, 3, 2, 'The final stage costs its unlock%nscore every time. Play it?'),
  (2, 4, 1, 'Language set to English.'),
  (2, 6, 1, 'Beat the final boss%nto write a review.'),
  (2, 7, 1, 'Congratulations!%nPlease write a review.');

-- JP: one row per line; US: one row per page.
INSERT INTO M_EndingText (Location, TextNo, TextSubNo, EndingText) VALUES
  (1, 1, 1, '最後の敵は倒れた。'), (1, 1, 2, '道に静けさが戻った。'), (1, 1, 3, 'だが空に光が見える。'),
  (1, 2, 1, '光は遠くへ消えた。'), (1, 2, 2, '朝日が道を照らす。'), (1, 2, 3, '走り続けよう。'),
  (2, 1, 1, 'The last rival has fallen.<br>The road is quiet again.<br>But a light shines in the sky.'),
  (2, 2, 1, 'The light fades away.<br>The sun rises on the road.<br>Ride on.');

-- Poems 1-3 fit every stage and play count, so a poem is always found.
INSERT INTO M_ResultPoem (PoemNo, PoemImgNm, StageNo, RequiredPlayCount, PoemEnglish) VALUES
  (1, 'Poem01', 0, 0, 'The wind is mine.'),
  (2, 'Poem02', 0, 0, 'One tap, one road.'),
  (3, 'Poem03', 0, 0, 'Ride until dawn.'),
  (4, 'Poem04', 1, 0, 'The first pass is behind me.'),
  (5, 'Poem05', 1, 5, 'I know this road by heart.'),
  (6, 'Poem06', 2, 0, 'The desert cannot stop me.'),
  (7, 'Poem07', 2, 5, 'Sand and fog, all the same.'),
  (8, 'Poem08', 3, 0, 'The gate is open.'),
  (9, 'Poem09', 3, 3, 'The top is near.');

INSERT INTO M_ResultPoemLocalize (PoemNo, Location, PoemText) VALUES
  (1, 1, '風はおれのものだ。'), (2, 1, 'ひと押しで、ひとつの道。'), (3, 1, '夜明けまで走れ。'),
  (4, 1, '最初の峠を越えた。'), (5, 1, 'この道は覚えた。'), (6, 1, '砂漠も止められない。'),
  (7, 1, '砂も霧も同じこと。'), (8, 1, '門は開いた。'), (9, 1, '頂上は近い。'),
  (1, 2, 'The wind is mine.'), (2, 2, 'One tap, one road.'), (3, 2, 'Ride until dawn.'),
  (4, 2, 'The first pass is behind me.'), (5, 2, 'I know this road by heart.'),
  (6, 2, 'The desert cannot stop me.'), (7, 2, 'Sand and fog, all the same.'),
  (8, 2, 'The gate is open.'), (9, 2, 'The top is near.');

-- TipsScene 3 = loading a game, 9 = any; GameProgress = highest open stage, 9 = any.
INSERT INTO M_Tips (TipsNo, TipsScene, TipsLevel, GameProgress) VALUES
  (1, 9, 1, 9), (2, 3, 2, 1), (3, 3, 1, 1), (4, 3, 2, 2), (5, 3, 3, 3);

INSERT INTO M_TipsText (TipsNo, Language, TipsText) VALUES
  (1, 1, 'VERY GOODの位置で止めると強い攻撃になる。'),
  (2, 1, 'BOOを出すと走りが止まってしまう。'),
  (3, 1, 'スコアをためて次のステージを解放しよう。'),
  (4, 1, 'ステージ2ではザコが少し手ごわい。'),
  (5, 1, '最終ステージは挑戦のたびにスコアが必要。'),
  (1, 2, 'Stop the gauge on VERY GOOD for the best attack.'),
  (2, 2, 'A BOO stops your run.'),
  (3, 2, 'Save up score to unlock the next stage.'),
  (4, 2, 'Grunts are tougher on stage 2.'),
  (5, 2, 'The final stage costs score every time.');

-- Steps 1-3 are shown; step 4 only marks the end (its text is not shown).
INSERT INTO M_Tutorial (Location, TutorialNo, TutorialText, TutorialSubText, DispSpeed) VALUES
  (1, 1, 'ザコの群れが来た！<br>体当たりで倒そう。', '', 1),
  (1, 2, 'ゲージをよく見よう。<br>止める位置で強さが変わる。', '', 1),
  (1, 3, 'いまだ！<br>タップしてゲージを止めよう。', 'タップ！', 1),
  (1, 4, 'その調子！', '', 1),
  (2, 1, 'Grunts ahead!<br>Ram them down.', '', 1),
  (2, 2, 'Watch the gauge.<br>Where it stops sets the power.', '', 1),
  (2, 3, 'Now!<br>Tap to stop the gauge.', 'TAP!', 1),
  (2, 4, 'Well done!', '', 1);
