-- Rebuild the app's database: rm -f mscdb.bytes && sqlite3 mscdb.bytes < mscdb.sql
-- Schema and rows read by Assets/Scripts/Db (BanknoteDbHelper, SignDbHelper, StringDbHelper).
-- Sign coordinates are fractions of the note image as stored (landscape): sign_y runs along the
-- long side (0 left, 1 right), sign_x along the short side (0 bottom, 1 top), as SignButton
-- anchors them; the frame is (max_y-min_y)*1800 wide and (max_x-min_x)*800 high.
-- Sign types: 1 lumen, 2 loupe, 3 incline, 4 touch (SignType). Sides: 1 front, 2 back.
-- string_res ids: 1-4 sign kinds, 10-13 the 200 note, 20-23 the 2000 note,
-- 101-109 feature names, 201-209 feature descriptions. sign_res id = sign id * 10 + n.
BEGIN;

CREATE TABLE string_res (id INTEGER PRIMARY KEY, rus_string TEXT NOT NULL, eng_string TEXT NOT NULL);
CREATE TABLE nominal (nominal_id INTEGER PRIMARY KEY, nominal_value INTEGER NOT NULL);
CREATE TABLE modification (
  modification_id INTEGER PRIMARY KEY, nominal_id INTEGER NOT NULL, modification_year INTEGER NOT NULL,
  modification_name INTEGER, modification_fullname INTEGER, modification_param INTEGER,
  modification_description INTEGER, modification_verifiability INTEGER NOT NULL DEFAULT 0);
CREATE TABLE picture (modification_id INTEGER NOT NULL, pic_light_code TEXT NOT NULL,
  pic_a TEXT NOT NULL, pic_r TEXT NOT NULL);
CREATE TABLE sign_type (sign_type_id INTEGER PRIMARY KEY, sign_type_description INTEGER);
CREATE TABLE sign (
  sign_id INTEGER PRIMARY KEY, modification_id INTEGER NOT NULL, sign_side INTEGER NOT NULL,
  sign_type_id INTEGER NOT NULL, sign_x REAL, sign_y REAL,
  sign_min_x REAL, sign_min_y REAL, sign_max_x REAL, sign_max_y REAL,
  sign_name INTEGER, sign_description INTEGER, sign_show_type INTEGER,
  sign_res1 INTEGER, sign_res2 INTEGER, sign_res3 INTEGER, sign_res4 INTEGER, sign_res5 INTEGER,
  sign_view_rotate_angle REAL, sign_loupe_scale_value REAL);
CREATE TABLE sign_res (
  sign_res_id INTEGER PRIMARY KEY, res_path TEXT NOT NULL,
  pos_x REAL DEFAULT 0, pos_y REAL DEFAULT 0, pos_z REAL DEFAULT 0,
  width REAL, height REAL, scale_x REAL DEFAULT 1, scale_y REAL DEFAULT 1, scale_z REAL DEFAULT 1,
  move_min_x REAL, move_min_y REAL, move_max_x REAL, move_max_y REAL,
  rot_x REAL DEFAULT 0, rot_y REAL DEFAULT 0, rot_z REAL DEFAULT 0,
  pivot_x REAL DEFAULT 0.5, pivot_y REAL DEFAULT 0.5, layer INTEGER DEFAULT 0);

INSERT INTO string_res VALUES
(1, 'Признак, видимый на просвет', 'Feature seen against the light'),
(2, 'Признак, видимый под лупой', 'Feature seen under a magnifier'),
(3, 'Признак, видимый при наклоне', 'Feature seen when the note is tilted'),
(4, 'Признак, различимый на ощупь', 'Feature felt by touch'),
(10, '200 рублей', '200 roubles'),
(11, 'Банкнота Банка России 200 рублей образца 2017 года', 'Bank of Russia 200-rouble note, 2017 issue'),
(12, 'Размер 150×65 мм. Преобладающий цвет зелёный. В обращении с 12 октября 2017 года.',
     'Size 150×65 mm. Main colour green. In circulation since 12 October 2017.'),
(13, 'На лицевой стороне — памятник затопленным кораблям в Севастополе, на оборотной — Херсонес Таврический.',
     'The front shows the Monument to the Scuttled Ships in Sevastopol, the back Tauric Chersonesus.'),
(20, '2000 рублей', '2000 roubles'),
(21, 'Банкнота Банка России 2000 рублей образца 2017 года', 'Bank of Russia 2000-rouble note, 2017 issue'),
(22, 'Размер 157×69 мм. Преобладающий цвет синий. В обращении с 12 октября 2017 года.',
     'Size 157×69 mm. Main colour blue. In circulation since 12 October 2017.'),
(23, 'На лицевой стороне — мост на остров Русский во Владивостоке, на оборотной — космодром Восточный.',
     'The front shows the Russky Island Bridge in Vladivostok, the back the Vostochny Cosmodrome.'),
(101, 'Водяной знак', 'Watermark'),
(102, 'Защитная нить', 'Security thread'),
(103, 'Микротекст', 'Microtext'),
(104, 'Число 200, меняющее цвет', 'Colour-shifting 200'),
(105, 'Элемент с движущейся полосой', 'Moving bar element'),
(106, 'Рельефные штрихи', 'Tactile strokes'),
(107, 'Рельефная печать', 'Raised print'),
(108, 'Микротекст на обороте', 'Microtext on the back'),
(109, 'Водяной знак с оборота', 'Watermark from the back'),
(201, 'На просвет на купонном поле виден многотоновый водяной знак с изображением и номиналом.',
      'Against the light, the blank field shows a multi-tone watermark with a picture and the denomination.'),
(202, 'В бумагу введена защитная нить; на просвет она видна как тёмная полоса.',
      'A security thread is embedded in the paper; against the light it shows as a dark line.'),
(203, 'Под лупой линии узора оказываются мелким повторяющимся текстом с номиналом.',
      'Under a magnifier, lines of the pattern turn out to be tiny repeated text with the denomination.'),
(204, 'Число 200 напечатано краской, которая при наклоне банкноты меняет цвет.',
      'The number 200 is printed in colour-shifting ink: it changes colour as the note is tilted.'),
(205, 'Элемент напечатан оптически переменной краской: при наклоне по нему движется яркая полоса.',
      'This element is printed in optically variable ink: tilt the note and a bright bar moves across it.'),
(206, 'У краёв банкноты нанесены рельефные штрихи, которые ощущаются пальцами.',
      'Raised strokes near the edges of the note can be felt with the fingers.'),
(207, 'Надпись «Билет Банка России» и номинал напечатаны рельефной краской, шероховатой на ощупь.',
      'The words "Bank of Russia Note" and the denomination are printed in raised ink that feels rough.'),
(208, 'В рисунке оборотной стороны скрыт микротекст, читаемый только под лупой.',
      'The design on the back hides microtext that can be read only with a magnifier.'),
(209, 'Водяной знак — в толще бумаги, поэтому на просвет он виден и с оборотной стороны.',
      'The watermark is in the paper itself, so against the light it shows from the back too.');

INSERT INTO nominal VALUES (1, 200), (2, 2000);
INSERT INTO modification VALUES (1, 1, 2017, 10, 11, 12, 13, 1), (2, 2, 2017, 20, 21, 22, 23, 1);
INSERT INTO picture VALUES
(1, 'vl', 'Image/Banknotes/200/2017/vl_a.png', 'Image/Banknotes/200/2017/vl_r.png'),
(2, 'vl', 'Image/Banknotes/2000/2017/vl_a.png', 'Image/Banknotes/2000/2017/vl_r.png');
INSERT INTO sign_type VALUES (1, 1), (2, 2), (3, 3), (4, 4);

INSERT INTO sign (sign_id, modification_id, sign_side, sign_type_id, sign_show_type,
  sign_x, sign_y, sign_min_x, sign_min_y, sign_max_x, sign_max_y, sign_name, sign_description,
  sign_res1, sign_res2, sign_view_rotate_angle, sign_loupe_scale_value) VALUES
-- 200 roubles, front
(1, 1, 1, 1, 1, 0.50, 0.12, 0.20, 0.04, 0.80, 0.20, 101, 201, 11, 12, 35, NULL),
(2, 1, 1, 1, 2, 0.50, 0.33, 0.05, 0.30, 0.95, 0.36, 102, 202, 21, 22, 35, NULL),
(3, 1, 1, 2, 1, 0.25, 0.58, 0.18, 0.50, 0.32, 0.66, 103, 203, 31, 32, NULL, 3),
(4, 1, 1, 3, 1, 0.25, 0.82, 0.12, 0.72, 0.38, 0.92, 104, 204, 41, 42, 40, NULL),
(5, 1, 1, 4, 1, 0.50, 0.03, 0.25, 0.00, 0.75, 0.06, 106, 206, 51, NULL, NULL, NULL),
-- 200 roubles, back
(6, 1, 2, 2, 1, 0.70, 0.45, 0.62, 0.38, 0.78, 0.52, 108, 208, 61, 62, NULL, 3.5),
(7, 1, 2, 1, 1, 0.50, 0.88, 0.20, 0.80, 0.80, 0.96, 109, 209, 71, 72, 35, NULL),
-- 2000 roubles, front
(8, 2, 1, 1, 1, 0.50, 0.12, 0.20, 0.04, 0.80, 0.20, 101, 201, 81, 82, 35, NULL),
(9, 2, 1, 1, 2, 0.50, 0.36, 0.05, 0.33, 0.95, 0.39, 102, 202, 91, 92, 35, NULL),
(10, 2, 1, 2, 1, 0.75, 0.55, 0.68, 0.47, 0.82, 0.63, 103, 203, 101, 102, NULL, 3),
(11, 2, 1, 3, 1, 0.30, 0.80, 0.15, 0.70, 0.45, 0.90, 105, 205, 111, 112, 45, NULL),
(12, 2, 1, 4, 1, 0.50, 0.03, 0.25, 0.00, 0.75, 0.06, 106, 206, 121, NULL, NULL, NULL),
(13, 2, 1, 4, 2, 0.85, 0.60, 0.78, 0.45, 0.92, 0.75, 107, 207, 131, 132, NULL, NULL),
-- 2000 roubles, back
(14, 2, 2, 2, 1, 0.30, 0.55, 0.22, 0.47, 0.38, 0.63, 108, 208, 141, 142, NULL, 2.5),
(15, 2, 2, 1, 1, 0.50, 0.88, 0.20, 0.80, 0.80, 0.96, 109, 209, 151, 152, 35, NULL);

-- Lumen and incline: res1 the normal view (layer 0), res2 the view against the light or tilted.
-- Touch: the feature (layer 0) and, where there is one, its relief layer (layer 1).
INSERT INTO sign_res (sign_res_id, res_path, pos_x, pos_y, width, height, layer) VALUES
(11, 'Image/Signs/200/2017/watermark.png', 0, 0, 300, 600, 0),
(12, 'Image/Signs/200/2017/watermark_light.png', 0, 0, 300, 600, 1),
(21, 'Image/Signs/200/2017/thread.png', 0, 0, 120, 640, 0),
(22, 'Image/Signs/200/2017/thread_light.png', 0, 0, 120, 640, 1),
(41, 'Image/Signs/200/2017/colour200.png', 0, 0, 500, 320, 0),
(42, 'Image/Signs/200/2017/colour200_tilt.png', 0, 0, 500, 320, 1),
(51, 'Image/Signs/200/2017/tactile.png', 0, 0, 160, 560, 0),
(71, 'Image/Signs/200/2017/watermark_back.png', 0, 0, 300, 600, 0),
(72, 'Image/Signs/200/2017/watermark_back_light.png', 0, 0, 300, 600, 1),
(81, 'Image/Signs/2000/2017/watermark.png', 0, 0, 300, 600, 0),
(82, 'Image/Signs/2000/2017/watermark_light.png', 0, 0, 300, 600, 1),
(91, 'Image/Signs/2000/2017/thread.png', 0, 0, 120, 640, 0),
(92, 'Image/Signs/2000/2017/thread_light.png', 0, 0, 120, 640, 1),
(111, 'Image/Signs/2000/2017/moving_bar.png', 0, 0, 560, 360, 0),
(112, 'Image/Signs/2000/2017/moving_bar_tilt.png', 0, 0, 560, 360, 1),
(121, 'Image/Signs/2000/2017/tactile.png', 0, 0, 160, 560, 0),
(131, 'Image/Signs/2000/2017/raised_print.png', 0, 0, 600, 240, 0),
(132, 'Image/Signs/2000/2017/raised_print_relief.png', 0, 0, 600, 240, 1),
(151, 'Image/Signs/2000/2017/watermark_back.png', 0, 0, 300, 600, 0),
(152, 'Image/Signs/2000/2017/watermark_back_light.png', 0, 0, 300, 600, 1);

-- Loupe: res1 the area (layer 0), res2 the magnified view in the loupe (layer 1); both carry the
-- pixel bounds within which the loupe moves.
INSERT INTO sign_res (sign_res_id, res_path, pos_x, pos_y, width, height,
  move_min_x, move_min_y, move_max_x, move_max_y, layer) VALUES
(31, 'Image/Signs/200/2017/microtext.png', 0, 0, 640, 640, -250, -250, 250, 250, 0),
(32, 'Image/Signs/200/2017/microtext_loupe.png', 0, 0, 200, 200, -250, -250, 250, 250, 1),
(61, 'Image/Signs/200/2017/microtext_back.png', 0, 0, 640, 640, -250, -250, 250, 250, 0),
(62, 'Image/Signs/200/2017/microtext_back_loupe.png', 0, 0, 200, 200, -250, -250, 250, 250, 1),
(101, 'Image/Signs/2000/2017/microtext.png', 0, 0, 640, 640, -250, -250, 250, 250, 0),
(102, 'Image/Signs/2000/2017/microtext_loupe.png', 0, 0, 200, 200, -250, -250, 250, 250, 1),
(141, 'Image/Signs/2000/2017/microtext_back.png', 0, 0, 640, 640, -250, -250, 250, 250, 0),
(142, 'Image/Signs/2000/2017/microtext_back_loupe.png', 0, 0, 200, 200, -250, -250, 250, 250, 1);

COMMIT;
