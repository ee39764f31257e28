-- Calendar.sdf: the almanac and weather database that ships with the app, built at build time.
CREATE TABLE weather_prov (provcode NVARCHAR(20) PRIMARY KEY, provname NVARCHAR(50), pinyin NVARCHAR(100), py NVARCHAR(20));
CREATE TABLE weather_area (areacode NVARCHAR(20), areaname NVARCHAR(50), provcode NVARCHAR(20), pinyin NVARCHAR(100), py NVARCHAR(20));
CREATE TABLE weather_city (citycode NVARCHAR(20), cityname NVARCHAR(50), areacode NVARCHAR(20), pinyin NVARCHAR(100), py NVARCHAR(20), provincename NVARCHAR(50));
CREATE INDEX city_name ON weather_city (cityname);
CREATE INDEX city_pinyin ON weather_city (pinyin);
CREATE INDEX city_py ON weather_city (py);
CREATE INDEX city_search ON weather_city (cityname, pinyin, py);
CREATE TABLE advices (AutoCode INTEGER PRIMARY KEY AUTOINCREMENT, Code INT, dayGZ NVARCHAR(100), fetus NVARCHAR(100), favonian NVARCHAR(1000), appropriate NVARCHAR(1000), terrible NVARCHAR(1000), avoid NVARCHAR(1000));

INSERT INTO weather_prov VALUES ('10101', '北京', 'beijing', 'bj');
INSERT INTO weather_prov VALUES ('10102', '上海', 'shanghai', 'sh');
INSERT INTO weather_prov VALUES ('10119', '江苏', 'jiangsu', 'js');
INSERT INTO weather_prov VALUES ('10121', '浙江', 'zhejiang', 'zj');
INSERT INTO weather_prov VALUES ('10127', '四川', 'sichuan', 'sc');
INSERT INTO weather_prov VALUES ('10128', '广东', 'guangdong', 'gd');

INSERT INTO weather_area VALUES ('1010101', '北京', '10101', 'beijing', 'bj');
INSERT INTO weather_area VALUES ('1010201', '上海', '10102', 'shanghai', 'sh');
INSERT INTO weather_area VALUES ('1011901', '南京', '10119', 'nanjing', 'nj');
INSERT INTO weather_area VALUES ('1011904', '苏州', '10119', 'suzhou', 'sz');
INSERT INTO weather_area VALUES ('1012101', '杭州', '10121', 'hangzhou', 'hz');
INSERT INTO weather_area VALUES ('1012104', '宁波', '10121', 'ningbo', 'nb');
INSERT INTO weather_area VALUES ('1012701', '成都', '10127', 'chengdu', 'cd');
INSERT INTO weather_area VALUES ('1012801', '广州', '10128', 'guangzhou', 'gz');
INSERT INTO weather_area VALUES ('1012806', '深圳', '10128', 'shenzhen', 'sz');

INSERT INTO weather_city VALUES ('101010100', '北京', '1010101', 'beijing', 'bj', '北京');
INSERT INTO weather_city VALUES ('101010200', '海淀', '1010101', 'haidian', 'hd', '北京');
INSERT INTO weather_city VALUES ('101020100', '上海', '1010201', 'shanghai', 'sh', '上海');
INSERT INTO weather_city VALUES ('101020200', '闵行', '1010201', 'minhang', 'mh', '上海');
INSERT INTO weather_city VALUES ('101190101', '南京', '1011901', 'nanjing', 'nj', '江苏');
INSERT INTO weather_city VALUES ('101190401', '苏州', '1011904', 'suzhou', 'sz', '江苏');
INSERT INTO weather_city VALUES ('101190402', '常熟', '1011904', 'changshu', 'cs', '江苏');
INSERT INTO weather_city VALUES ('101210101', '杭州', '1012101', 'hangzhou', 'hz', '浙江');
INSERT INTO weather_city VALUES ('101210102', '萧山', '1012101', 'xiaoshan', 'xs', '浙江');
INSERT INTO weather_city VALUES ('101210401', '宁波', '1012104', 'ningbo', 'nb', '浙江');
INSERT INTO weather_city VALUES ('101270101', '成都', '1012701', 'chengdu', 'cd', '四川');
INSERT INTO weather_city VALUES ('101280101', '广州', '1012801', 'guangzhou', 'gz', '广东');
INSERT INTO weather_city VALUES ('101280102', '番禺', '1012801', 'panyu', 'py', '广东');
INSERT INTO weather_city VALUES ('101280601', '深圳', '1012806', 'shenzhen', 'sz', '广东');
